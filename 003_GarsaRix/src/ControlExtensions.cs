using System.Windows.Forms;

/// <summary>
/// Runs an action on the thread that owns the control.
/// </summary>
public static class ControlExtensions
{
    public static void UIThread(this Control control, MethodInvoker code)
    {
        if (control.InvokeRequired)
            control.Invoke(code);
        else
            code.Invoke();
    }
}
