/*
 * What a window that starts a purchase offers RootManager: PayCompleteHandleEvent runs once the
 * store reports the order paid, and grants what was bought.
 */
public interface PayInterface
{
    void PayCompleteHandleEvent();
}
