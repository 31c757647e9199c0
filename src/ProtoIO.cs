/*
 * Loads and saves protobuf-serialised objects as files under the internal path given by the
 * support menu. The serializer type model comes from a type parameter or defaults to
 * ProtoSerializer. Both directions report success as a bool instead of throwing.
 */
using System;
using System.IO;
using UnityEngine;
using ProtoBuf.Meta;
using ProtoBuf;

public class ProtoIO
{
	public ProtoIO()
	{
	}

	public static bool LoadFromFile<T>(string filename, out T model) where T : class
	{
		return LoadFromFile<ProtoSerializer,T>(filename,out model);
	}
	
	public static bool LoadFromFile<S,T>(string filename, out T model) where S : TypeModel, new() where T : class
	{
		string path = GGSupportMenu.instance.GetInternalPath();

		string fullPath = path+"/"+filename;
		
		FileInfo file = new FileInfo(fullPath);
		
		// model is set to null first, so callers get null when the file is missing or
		// deserialisation throws.
		model = null;
		if( file == null || !file.Exists )
		{
			return false;
		}

		try
		{
			Debug.Log("Loading from file "+ fullPath);
		
			S serializer = new S();
			using (Stream _file = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
			{
				model = serializer.Deserialize(_file, null, typeof(T)) as T;
			}
			
			return true;
		}
		catch
		{
		}

		return false;
	}
	
	public static bool SaveToFile<T>(string filename, T model) where T : new()
	{
		return SaveToFile<ProtoSerializer, T>(filename, model);
	}
	
	public static bool SaveToFile<S,T>(string filename, T model) where S : TypeModel, new() where T : new()
	{
		string path = GGSupportMenu.instance.GetInternalPath();
		String fullPath = path+"/"+filename;

		Debug.Log("Saving to file "+fullPath);
		
		S serializer = new S();
		
		// A null model is replaced by a new default instance, so a file is still written.
		if(model == null)
		{
			model = new T();
		}

		try
		{
			using (Stream _file = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
			{
				serializer.Serialize(_file, model);
			}
		}
		catch
		{
			return false;
		}
		
		return true;
	}
}
