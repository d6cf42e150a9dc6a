/*
 * Declares the platform-invoke entry points the application uses: kernel32 calls that set and read
 * the DLL search directory, and the exports of 9821edll.dll that configure and drive the emulated
 * machine, from window geometry and CPU clock to disks, sound, keyboard, serial, gamepad and MIDI.
 * The runtime loads 9821edll.dll on the first call into it, so SetDllDirectory only affects where
 * that library is found if it runs before any sl9821_ call. The CallBack delegate is the managed
 * function handed to the native side in sl9821_init.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SL9821
{
    // コールバック
    public delegate bool CallBack(int type, int param);

    // Native function
    internal static class NativeMethods
    {
        // ネイティブモジュールのディレクトリを設定する
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// Returns the path length in characters. When nBufferLength is too small, the
        /// StringBuilder is not filled and the result is the size needed, so a caller can size the
        /// builder from a first call.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern uint GetDllDirectory(uint nBufferLength, StringBuilder lpBuffer);


        [DllImport("9821edll.dll")]
        internal static extern double sl9821_getStatisticalClock();

        // Window Rect
        public struct RECT
        {
            /// <summary>
            /// Field order is left, top, right, bottom, as in the Win32 RECT. It must stay so
            /// because the struct crosses to native code by value in sequential layout.
            /// </summary>
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        [DllImport("9821edll.dll")]
        internal static extern RECT sl9821_getWindowRect();

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setWindowRect(RECT r);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setWindowSize(int scaling);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setWindowSizeFixed([MarshalAs(UnmanagedType.Bool)] bool fix);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setFit400line([MarshalAs(UnmanagedType.Bool)] bool fit400line);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setAutoFit([MarshalAs(UnmanagedType.Bool)] bool autoFit);


        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setCpuClock(int clock);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setExtMemory(int extMem);

        /// <summary>
        /// The native side keeps the CallBack it is given, but the garbage collector can't see that
        /// copy. The caller must hold a managed reference to the delegate for as long as the
        /// library may call it; otherwise the call lands in a collected thunk.
        /// </summary>
        [DllImport("9821edll.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool sl9821_init(CallBack cb, Int32 clock);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_reset();

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_exit();

        /// <summary>
        /// Both isOn and the result cross as 4-byte Win32 BOOL values.
        /// </summary>
        [DllImport("9821edll.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool sl9821_poweron(IntPtr hInstance, [MarshalAs(UnmanagedType.Bool)] bool isOn, Int32 cpuType);


        [DllImport("9821edll.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool sl9821_setFdd(int index, int type, string path);

        [DllImport("9821edll.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool sl9821_setCdRom(int type, string path);

        /// <summary>
        /// Each array is passed as a pointer to its first element, and no length crosses with it.
        /// </summary>
        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setCdRomDevID(byte[] vendor, byte[] product);


        [DllImport("9821edll.dll", CharSet = CharSet.Unicode)]
        internal static extern int sl9821_setHdd(int drive, string path);

        [DllImport("9821edll.dll")]
        internal static extern int sl9821_getHddSize(int drive);


        /// <summary>
        /// The six levels are matched by position, beep first and cdda last, so callers must keep
        /// this order.
        /// </summary>
        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setSoundVolume(float beep, float fm, float ssg, float pcm, float rtm, float cdda);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_changeSamplingRate(int newrate, int buffering);

        [DllImport("9821edll.dll")]
        internal static extern byte sl9821_getKeyAssign(int hostKey, int combo);

        [DllImport("9821edll.dll")]
        internal static extern byte sl9821_getDefaultKeyAssign(int hostKey, int combo);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setKeyAssign(int hostKey, int combo, byte assign);


        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setMouseMode(int mode);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_useJoystick(int mode);

        /// <summary>
        /// Only a raw pointer comes back. Reading the block means copying from it with Marshal
        /// calls, and nothing here frees it.
        /// </summary>
        [DllImport("9821edll.dll")]
        internal static extern IntPtr sl9821_getNVMem(int type);

        [DllImport("9821edll.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool sl9821_setNVMem(int type, IntPtr pSrc);

        [DllImport("9821edll.dll", CharSet = CharSet.Unicode)]
        internal static extern void sl9821_setComport(string path);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setHostBaudrate(Int32 baudrate);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setComTerminal();

        /// <summary>
        /// This import sets no CharSet, so the default ANSI rule applies and the char goes across
        /// as a single byte.
        /// </summary>
        [DllImport("9821edll.dll")]
        internal static extern Int32 sl9821_setComSend(char data);


        [DllImport("9821edll.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool sl9821_initGamepad(IntPtr hInstance);

        [DllImport("9821edll.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string sl9821_getGamepadName(int index);

        [DllImport("9821edll.dll")]
        internal static extern Int32 sl9821_selectGamepad(Int32 index);


        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setMidiPort(Int32 port, Int32 intno);

        [DllImport("9821edll.dll")]
        internal static extern void sl9821_setMidiVolume(Int32 volume);

        [DllImport("9821edll.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string sl9821_getMidiName(int index);

        [DllImport("9821edll.dll")]
        internal static extern UInt32 sl9821_selectMidibyIndex(Int32 index);

        [DllImport("9821edll.dll")]
        internal static extern Int32 sl9821_selectMidibyId(UInt32 id);


        [DllImport("9821edll.dll")]
        internal static extern Int32 sl9821_getInitError();
    }
}
