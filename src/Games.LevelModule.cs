/*
 * SceneConfig, NatureConfig and PathConfigMgr import the namespace Games.LevelModule, but the level
 * types they use (LevelItem, MapJson, PathItemInfo) are global, because other files use them
 * without this import. It holds no type; declaring it lets the import resolve.
 */
namespace Games.LevelModule
{
}
