/*
 * Each physics step moves the object along a horizontal circle of OrbitRadius around OrbitCenter,
 * keeping its height, and turns it to face the center.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour
{
   private Transform myTransform;
   private float angle = 0.0f;
   public float OrbitRadius = 15.0f;
   public float OrbitSpeed = 10.0f;
   public Vector3 OrbitCenter = new Vector3(0, 0, 0);

   private void Awake()
   {
       myTransform = transform;
   }

   private void Start()
   {

   }

   void FixedUpdate()
   {

      // The angle is in radians, and OrbitSpeed is in degrees per second, so 10 gives one full
      // turn every 36 seconds.
      angle += Time.fixedDeltaTime * OrbitSpeed * Mathf.Deg2Rad;
      Vector3 newPosition = transform.position;
      newPosition.x = Mathf.Cos(angle) * OrbitRadius + OrbitCenter.x;
      newPosition.z = Mathf.Sin(angle) * OrbitRadius + OrbitCenter.z;
      myTransform.position = newPosition;
      myTransform.LookAt(OrbitCenter);
   }
}
