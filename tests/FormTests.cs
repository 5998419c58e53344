/*
 * Drives a LoadingFrm and WinHotKey on a real desktop. The form must show its text with the line
 * breaks removed, sit in the bottom-right corner of its screen's working area, and hide itself
 * within a few seconds. The hot-key wrapper must refuse a duplicate registration and a second
 * unregister, and leave a Win32 error code each time.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace mimelia.Tests
{
    public class FormTests
    {
        [Fact]
        public void LoadingFrmShowsMessageBottomRightThenHides()
        {
            using (LoadingFrm frm = new LoadingFrm())
            {
                frm.Text = "第一行\r\n第二行";
                Stopwatch clock = Stopwatch.StartNew();
                Pump(500);

                Rectangle area = Screen.GetWorkingArea(frm);
                Assert.True(frm.Visible);
                Assert.Equal("第一行第二行", frm.label1.Text);
                Assert.Equal(area.Bottom - frm.Height, frm.Top);
                Assert.Equal(area.Right - frm.Width, frm.Left);

                while (frm.Visible && clock.ElapsedMilliseconds < 8000) Pump(50);
                Assert.False(frm.Visible);
                // The 3000 ms lower bound means the form must not hide early, and the 8000 ms cap
                // on the loop keeps a form that never hides from hanging the run.
                Assert.InRange(clock.ElapsedMilliseconds, 3000, 5500);
            }
        }

        /// <summary>
        /// Waits while still running the message loop, so the form's timers and layout keep working
        /// and the test does not block them.
        /// </summary>
        private static void Pump(int milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void WinHotKeyRegistersOnceAndReportsWhy()
        {
            IntPtr window = new IntPtr(1);
            WinHotKey.KeyModifiers modifiers = WinHotKey.KeyModifiers.Control | WinHotKey.KeyModifiers.Shift;

            Assert.True(WinHotKey.RegisterHotKey(window, 1, modifiers, Keys.F12));
            Assert.False(WinHotKey.RegisterHotKey(window, 2, modifiers, Keys.F12));
            Assert.Equal(1409, Marshal.GetLastWin32Error());
            Assert.True(WinHotKey.UnregisterHotKey(window, 1));
            Assert.False(WinHotKey.UnregisterHotKey(window, 1));
            Assert.Equal(1419, Marshal.GetLastWin32Error());
        }
    }
}
