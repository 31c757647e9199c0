using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

/// <summary>
/// The TypeModel ProtoIO saves and loads with. A bare TypeModel knows no types, so every type is
/// handed on to protobuf-net's runtime model, which builds it from the [ProtoContract] attributes.
/// </summary>
public class ProtoSerializer : TypeModel
{
	protected override ISerializer<T> GetSerializer<T>()
	{
		// A writer state over the runtime model is the public way to ask it for a serializer.
		var state = ProtoWriter.State.Create(Stream.Null, RuntimeTypeModel.Default, null);
		try
		{
			return state.GetSerializer<T>();
		}
		finally
		{
			state.Dispose();
		}
	}
}
