// The game's own namespaces that files import and that hold nothing (yet): declared so that the imports resolve.
namespace MyTools { }
namespace MyTools.SimpleFileBroswer { }
namespace TG.Common { }
namespace TG.AudioManager { }
namespace _Scripts.Utility { }
namespace _Scripts.Utility.Object_Pooling { }
