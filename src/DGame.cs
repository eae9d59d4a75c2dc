/*
 * PausePanel and NewbieGuideUIPanelMgr import the namespace DGame, but use nothing from it (every
 * name they use is a global one). It holds no type; declaring it lets the import resolve.
 */
namespace DGame
{
}
