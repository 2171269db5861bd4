// Stand-in for WPF's System.Windows.MessageBox (PresentationFramework), which Mono lacks: the plug-in's
// WPF message boxes print their text as NX's message boxes do in the NX stand-in, and answer OK.
namespace System.Windows
{
    /// <summary>The answer of a message box.</summary>
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
    }

    /// <summary>Prints the message to standard output.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
