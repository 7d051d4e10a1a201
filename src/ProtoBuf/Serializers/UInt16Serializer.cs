using System;
using ProtoBuf.Meta;
#if FEAT_IKVM
using Type = IKVM.Reflection.Type;
using IKVM.Reflection;
#else
#endif
namespace ProtoBuf.Serializers
{
    internal class UInt16Serializer : IProtoSerializer
    {
        static readonly Type expectedType = typeof(ushort);

        public UInt16Serializer(TypeModel model)
        {
        }

        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public virtual Type ExpectedType { get { return expectedType; } }

        public virtual object Read(object value, ProtoReader source)
        {
            Helpers.DebugAssert(value == null);
            return source.ReadUInt16();
        }
        public virtual void Write(object value, ProtoWriter dest)
        {
            ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
