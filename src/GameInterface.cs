/*
 * Implemented by every object whose GameObject is created from a resource: BaseObject.InitObj calls
 * DownloadCompleteHandleEvent once the object exists, and the implementer parents and places it.
 */
public interface GameInterface
{
    void DownloadCompleteHandleEvent();
}
