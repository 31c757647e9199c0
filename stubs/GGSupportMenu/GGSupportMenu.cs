// Stand-in for the GGSupportMenu platform plug-in (app storage path, store pages, rate and like
// pages, network state). Nothing is opened here: each request is printed. There is no network.
using System.IO;
using UnityEngine;

public class GGSupportMenu
{
	private static GGSupportMenu instance_;

	public static GGSupportMenu instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new GGSupportMenu();
			}
			return instance_;
		}
	}

	public string GetInternalPath()
	{
		string path = Application.persistentDataPath;
		Directory.CreateDirectory(path);
		return path;
	}

	public void OpenStoreUrl(string packageName, string provider)
	{
		Debug.Log("Open store page " + packageName + " (" + provider + ")");
	}

	public void showRateApp(string appId)
	{
		Debug.Log("Open rate page " + appId);
	}

	public void showFacebookLike()
	{
		Debug.Log("Open like page");
	}

	public bool isNetworkConnected()
	{
		return false;
	}
}
