// TEMPORARY (branch park only): empty types so each helper sees only its own errors. Delete your type's line when you write it.
namespace appli.objectBase { public class ObjectBase {} }
namespace appli.resource { public class MapChip2 {} }
namespace appli.resource { public class EventWindow {} }
namespace appli.obj { public class Human {} }
