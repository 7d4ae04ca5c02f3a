// Stand-in for Silverlight's System.Windows.MessageBox: the question is printed as
// "[caption] text (OK/Cancel)" and the answer is read from the console; "OK" in any case gives OK.
using System;

namespace System.Windows
{
    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[" + caption + "] " + messageBoxText + (button == MessageBoxButton.OKCancel ? " (OK/Cancel)" : " (OK)"));
            string answer = Console.ReadLine();
            if (button == MessageBoxButton.OK || string.Equals(answer?.Trim(), "OK", StringComparison.OrdinalIgnoreCase))
                return MessageBoxResult.OK;
            return MessageBoxResult.Cancel;
        }
    }
}
