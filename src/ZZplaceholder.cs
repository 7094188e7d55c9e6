// TEMPORARY (branch park only): empty types so each helper sees only its own errors. Delete your type's line when you write it.
namespace appli.resource { public class MapChip2 {} }
namespace appli.resource { public class EventWindow {} }
namespace appli.resource { public class FishAreaManager {} }
namespace appli.panel { public class NameInputPanel {} }
namespace form { public class RankForm {} }
public class NetRank { public class RankSample {} }
