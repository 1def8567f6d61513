// Stand-in for A* Pathfinding Project (Pathfinding.Serialization.JsonFx): the attribute that marks the graph
// settings A* saves with its graphs. Nothing is serialized here.
using System;

namespace Pathfinding.Serialization.JsonFx
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonMemberAttribute : Attribute { }
}
