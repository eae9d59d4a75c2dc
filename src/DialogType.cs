/*
 * The kind of dialog DialogManager.CreateNormalDialog is asked for. No kind is named by the code
 * yet.
 */
public enum DialogType
{
}
