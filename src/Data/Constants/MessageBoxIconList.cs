namespace DupInOut.Data.Constants
{
    /// <summary>
    /// Icon indexes of MsgBox_OKOnly: 0 draws the exclamation image, 1 the error image.
    /// </summary>
    public static class MessageBoxIconList
    {
        public const int Error = 1;
    }
}
