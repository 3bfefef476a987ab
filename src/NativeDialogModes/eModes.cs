/*
 * Defines two dialog modes as an enum whose implicit values are 0 and 1 in declaration order, so
 * reordering the members changes their numbers.
 */
namespace NativeDialogModes{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG
    }
}
