/*
 * Button sets a modal dialog can offer, single or paired.
 */
namespace TalnoNor.Controls
{
    public enum ModalDialogButtons
    {
        OK,
        Cancle,
        OKCancle,
        YesNo,
        ContinueCancle
    }
}
