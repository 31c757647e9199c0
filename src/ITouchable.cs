/*
 * Contract for UI elements that take touches: a point hit test, highlighted and hidden state, a
 * touch frame, and callbacks for when a touch begins, moves and ends.
 */
using UnityEngine;

public interface ITouchable
{
	bool highlighted { get; set; }
	bool hidden { get; set; }
	bool allowTouchBeganWhenMovedOver { get; set; }
	Rect touchFrame { get; }
	Vector3 position { get; set; }
	
	bool hitTest(Vector2 point);
	
	void onTouchBegan(Touch touch, Vector2 touchPos);
	void onTouchMoved(Touch touch, Vector2 touchPos);
	void onTouchEnded(Touch touch, Vector2 touchPos, bool touchWasInsideTouchFrame);
}
