using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SoftPosNoRel.Tests
{
    /// <summary>
    /// Runs an action that may open modal dialogs. A WinForms timer closes each ShowMsg and hands
    /// its caption and text back; any other modal form goes to onDialog.
    /// </summary>
    internal static class Dialogs
    {
        internal static List<string[]> Answer(Action trigger, Action<Form> onDialog = null)
        {
            var shown = new List<string[]>();
            var handled = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    {
                        if (!handled.Add(form))
                            continue;
                        var msg = form as ShowMsg;
                        if (msg != null)
                        {
                            shown.Add(new[] { msg.CaptionLbl.Text, msg.msgTxt.Text });
                            msg.OkBtn.PerformClick();
                        }
                        else
                            onDialog?.Invoke(form);
                    }
                };
                timer.Start();
                trigger();
            }
            return shown;
        }
    }
}
