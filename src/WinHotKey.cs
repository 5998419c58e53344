/*
 * Win32 hot-key registration and removal through user32 P/Invoke, together with the modifier flags
 * that registration takes.
 */
namespace mimelia {
    using System;
    using System.Web;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualBasic.CompilerServices;
    
    public class WinHotKey {
        
        /// <summary>
        /// SetLastError lets callers read the Win32 error with Marshal.GetLastWin32Error when a
        /// call returns false.
        /// </summary>
        [DllImport("user32.dll", SetLastError=true)]
        public static extern bool RegisterHotKey(System.IntPtr hWnd, int id, KeyModifiers fsModifiers, System.Windows.Forms.Keys vk);
        
        [DllImport("user32.dll", SetLastError=true)]
        public static extern bool UnregisterHotKey(System.IntPtr hWnd, int id);
        
        /// <summary>
        /// The values are bit flags and combine with '|': Control | Alt gives 3.
        /// </summary>
        public enum KeyModifiers : int {
            
            None = 0,
            
            Alt = 1,
            
            Control = 2,
            
            Shift = 4,
            
            Windows = 8,
        }
    }
}
