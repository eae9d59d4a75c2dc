/*
 * How many buttons a SimpleDialog shows: none, one, two or three.
 */
public enum DialogStyle
{
    EN_DIALOG_TYPE_NO_BUTTON = 0,
    EN_DIALOG_TYPE_SINGLE_BUTTON,
    EN_DIALOG_TYPE_DOUBLE_BUTTON,
    EN_DIALOG_TYPE_THREE_BUTTON,
}
