using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Com.CalvaZa.RemotePayment.EWalletPlugin
{
    /// <summary>
    /// Registers for raw keyboard input on one window and raises KeyPressed with the device that
    /// sent each key, so input from different keyboards can be told apart. Call EnumerateDevices
    /// before forwarding any WM_INPUT message.
    /// </summary>
    public sealed class InputDevice
    {
        /// <summary>
        /// The device you are interested in will send WM_INPUT messages even if not in
        /// the foreground.
        /// </summary>
        private const int RIDEV_INPUTSINK = 0x00000100;
        /// <summary>
        /// Asks GetRawInputData for the whole input packet, not just its header.
        /// </summary>
        private const int RID_INPUT = 0x10000003;

        /// <summary>
        /// Masks the top four bits of the high word of lParam; GetDevice maps them to OEM, Mouse or
        /// Key.
        /// </summary>
        private const int FAPPCOMMAND_MASK = 0xF000;
        private const int FAPPCOMMAND_MOUSE = 0x8000;
        private const int FAPPCOMMAND_OEM = 0x1000;

        /// <summary>
        /// Raw input device types as they appear in RAWINPUTHEADER.dwType and
        /// RAWINPUTDEVICELIST.dwType.
        /// </summary>
        private const int RIM_TYPEMOUSE = 0;
        private const int RIM_TYPEKEYBOARD = 1;
        private const int RIM_TYPEHID = 2;

        /// <summary>
        /// Asks GetRawInputDeviceInfo for the device name string; ReadReg splits that name to build
        /// a registry path.
        /// </summary>
        private const int RIDI_DEVICENAME = 0x20000007;

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_INPUT = 0x00FF;
        private const int VK_OEM_CLEAR = 0xFE;
        /// <summary>
        /// Virtual-key codes above this value are dropped in ProcessInputCommand.
        /// </summary>
        private const int VK_LAST_KEY = VK_OEM_CLEAR; // this is a made up value used as a sentinel
        private const byte VK_SHIFT = 0x10;
        private const byte VK_CAPITAL = 0x14; // The Caps Lock key
        private const byte VK_NUMLOCK = 0x90; // The Num Lock key

        # region "Structures and Enumerations"

        /// <summary>
        /// Defines the raw input data coming from the specified device.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWINPUTDEVICE
        {
            /// <summary>
            /// Top level collection Usage page for the raw input device.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public ushort usUsagePage;
            /// <summary>
            /// Top level collection Usage for the raw input device.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public ushort usUsage;
            /// <summary>
            /// Mode flag that specifies how to interpret the information provided by UsagePage and Usage.
            /// It can be zero (the default) or one of the following values
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwFlags;
            /// <summary>
            /// Handle to the target window. If NULL it follows the keyboard focus.
            /// </summary>
            public IntPtr hwndTarget;
        }

        /// <summary>
        /// Defines the raw input data coming from any device.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWINPUTHEADER
        {
            /// <summary>
            /// Type of raw input (RIM_TYPEHID 2, RIM_TYPEKEYBOARD 1, RIM_TYPEMOUSE 0)
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwType;
            /// <summary>
            /// Size in bytes of the entire input packet of data. This includes RAWINPUT plus possible extra input reports in the RAWHID variable length array. 
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwSize;
            /// <summary>
            /// A handle to the device generating the raw input data. 
            /// </summary>
            public IntPtr hDevice;

            /// <summary>
            /// RIM_INPUT. Input occurred while the application was in the foreground. Application must call DefWindowProc so the system can perform clean up. 
            /// RIM_INPUTSINK. Input occurred while the application was not in the foreground.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int wParam;
        }

        /// <summary>
        /// Defines the raw mouse input data, if the data is coming from a mouse.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct RAWMOUSE
        {
            /// <summary>
            /// Mouse state.
            /// </summary>
            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.U2)]
            public ushort usFlags;
            /// <summary>
            /// The transition state of the mouse buttons. 
            /// </summary>
            [FieldOffset(4)]
            [MarshalAs(UnmanagedType.U4)]
            public uint ulButtons;
            /// <summary>
            /// Overlays ulButtons, giving its two 16-bit halves, flags and data, as separate
            /// fields.
            /// </summary>
            [FieldOffset(4)]
            public BUTTONSSTR buttonsStr;
            /// <summary>
            /// Raw state of the mouse buttons. 
            /// </summary>
            [FieldOffset(8)]
            [MarshalAs(UnmanagedType.U4)]
            public uint ulRawButtons;
            /// <summary>
            /// Motion in the X direction.
            /// </summary>
            [FieldOffset(12)]
            public int lLastX;
            /// <summary>
            /// Motion in the Y direction.
            /// </summary>
            [FieldOffset(16)]
            public int lLastY;
            /// <summary>
            /// Device-specific additional information for the event.
            /// </summary>
            [FieldOffset(20)]
            [MarshalAs(UnmanagedType.U4)]
            public uint ulExtraInformation;
        }

        /// <summary>
        /// Defines the raw keyboard input data, if the data is coming from a keyboard.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWKEYBOARD
        {
            /// <summary>
            /// Scan code from the key depression. The scan code for keyboard overrun is KEYBOARD_OVERRUN_MAKE_CODE. 
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public ushort MakeCode;
            /// <summary>
            /// Flags for scan code information. It can be one or more of the following.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public ushort Flags;
            [MarshalAs(UnmanagedType.U2)]
            public ushort Reserved;
            /// <summary>
            /// Microsoft Windows message compatible virtual-key code. 
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public ushort VKey;
            [MarshalAs(UnmanagedType.U4)]
            public uint Message;
            [MarshalAs(UnmanagedType.U4)]
            public uint ExtraInformation;
        }

        /// <summary>
        /// Header for HID input; the dwSizHid * dwCount bytes of report data that follow it are not
        /// mapped here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWHID
        {
            /// <summary>
            /// The size, in bytes, of each HID input in bRawData.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwSizHid;
            /// <summary>
            /// The number of HID inputs in bRawData. 
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwCount;
        }

        /// <summary>
        /// One entry of the array GetRawInputDeviceList fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWINPUTDEVICELIST
        {
            public IntPtr hDevice;
            [MarshalAs(UnmanagedType.U4)]
            public int dwType;
        }

        /// <summary>
        /// Used within a RAWMOUSE
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct BUTTONSSTR
        {
            /// <summary>
            /// Reserved
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public ushort usButtonFlags;
            /// <summary>
            /// Reserved
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public ushort usButtonData;
        }

        /// <summary>
        /// Serves as a container for the three raw input types - keyboard, mouse and hid - in one structure.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct RAWINPUT
        {
            /// <summary>
            /// All three device structures share the same offset after the header. Only the one
            /// that matches header.dwType holds meaningful data. Offset 16 is the header's size in
            /// a 32-bit process only; ProcessInputCommand reads the keyboard data after the
            /// header's own size.
            /// </summary>
            [FieldOffset(0)]
            public RAWINPUTHEADER header;

            /// <summary>
            /// Mouse, keyboard and HID data overlay each other here.
            /// </summary>
            [FieldOffset(16)]
            public RAWMOUSE mouse;
            [FieldOffset(16)]
            public RAWKEYBOARD keyboard;
            [FieldOffset(16)]
            public RAWHID hid;
        }

        #endregion

        /// <summary>
        /// Maps device handle to DeviceInfo. Only EnumerateDevices fills it. ProcessInputCommand
        /// throws for any handle that is missing.
        /// </summary>
        private Hashtable deviceList = new Hashtable();

        /// <summary>
        /// One entry per keyboard. ProcessInputCommand overwrites key and vKey in place on every
        /// key press.
        /// </summary>
        public class DeviceInfo
        {
            /// <summary>
            /// Name of the device.
            /// </summary>
            public string deviceName;
            /// <summary>
            /// Type of the device.
            /// </summary>
            public string deviceType;
            /// <summary>
            /// Handle to the device.
            /// </summary>
            public IntPtr deviceHandle;
            /// <summary>
            /// Holds the DeviceDesc registry value that ReadReg returns.
            /// </summary>
            public string Name;
            public string source;
            /// <summary>
            /// Virtual key code for the given key.
            /// </summary>
            public ushort key;
            /// <summary>
            /// The virtual key (as a string). This converts the key into the correct system representation.
            /// </summary>
            public string vKey;
        }

        // Create a delegate for the OnDeviceInput event.
        public delegate void DeviceEventHandler(object sender, KeyControlEventArgs e);

        // Create a custom EventArgs class to include the keys pressed information.
        public class KeyControlEventArgs : EventArgs
        {
            private DeviceInfo m_deviceInfo;
            private DeviceType m_device;

            public KeyControlEventArgs(DeviceInfo dInfo, DeviceType device)
            {
                m_deviceInfo = dInfo;
                m_device = device;
            }
            public KeyControlEventArgs() { }

            public DeviceInfo Keyboard
            {
                get { return m_deviceInfo; }
                set { m_deviceInfo = value; }
            }

            public DeviceType Device
            {
                get { return m_device; }
                set { m_device = value; }
            }
        }

        public enum DeviceType
        {
            Key = 0,
            Mouse = 1,
            OEM = 2,
        }

        // Create an event for when the key is pressed
        public event DeviceEventHandler KeyPressed;

        //Constructor registers the raw input devices from the specified window handle.
        public InputDevice(IntPtr hwnd)
        {
            // Registers a single device class: every keyboard, delivered to hwnd.
            RAWINPUTDEVICE[] rid = new RAWINPUTDEVICE[1];

            //register to receive raw keyboard input
            rid[0].usUsagePage = 0x01;
            // Usage page 0x01 with usage 0x06 is the HID generic desktop keyboard collection.
            rid[0].usUsage = 0x06;
            // RIDEV_INPUTSINK delivers input even when the window is not in the foreground. It
            // needs a non-zero hwndTarget.
            rid[0].dwFlags = RIDEV_INPUTSINK;
            rid[0].hwndTarget = hwnd;

            // The size passed must be the marshalled size of one RAWINPUTDEVICE, not the length of
            // the array.
            if (!RegisterRawInputDevices(rid, (uint)rid.Length,
                (uint)Marshal.SizeOf(rid[0])))
            {
                throw (new ApplicationException("Failed to register raw input device(s)."));
            }
        }

        /// <summary>
        /// Looks up a raw input device name in the Enum registry hive. Returns its DeviceDesc and
        /// sets isKeyboard from its Class value.
        /// </summary>
        private string ReadReg(string item, ref bool isKeyboard)
        {
            // Drops the four-character prefix of the device name. The first three '#' parts then
            // name the Enum subkeys, e.g. ACPI#PNP0303#3&13c0b0c5&0#… gives
            // Enum\ACPI\PNP0303\3&13c0b0c5&0.
            item = item.Substring(4);
            // Any part after the third '#' is ignored.
            string[] split = item.Split('#');

            string id_01 = split[0]; // ACPI (Class code)
            string id_02 = split[1]; // PNP0303 (SubClass code)
            string id_03 = split[2]; // 3&13c0b0c5&0 (Protocol code)

            // Opened read-only.
            RegistryKey rk = Registry.LocalMachine;
            string findme = string.Format("System\\CurrentControlSet\\Enum\\{0}\\{1}\\{2}", id_01, id_02, id_03);
            rk = rk.OpenSubKey(findme, false);

            // A key that is missing or cannot be opened gives no values.
            string deviceDesc = null;
            string deviceClass = null;
            if (rk != null)
            {
                deviceDesc = (string)rk.GetValue("DeviceDesc");
                deviceClass = (string)rk.GetValue("Class");
                rk.Close();
            }

            // A device with no Class value counts as a keyboard. The check ignores case.
            if (deviceClass == null || deviceClass.ToUpper().Equals("KEYBOARD"))
            {
                isKeyboard = true;
            }
            else
            {
                isKeyboard = false;
            }
            return deviceDesc;
        }

        /// <summary>
        /// Adds every keyboard not already listed to deviceList. Returns how many were added, so a
        /// second call over the same devices returns 0. Throws if the device list cannot be read.
        /// </summary>
        public int EnumerateDevices()
        {
            int numberOfDevices = 0;
            uint deviceCount = 0;
            int dwSize = (Marshal.SizeOf(typeof(RAWINPUTDEVICELIST)));

            // The first call passes no buffer and only sets deviceCount; zero means success.
            if (GetRawInputDeviceList(IntPtr.Zero, ref deviceCount, (uint)dwSize) == 0)
            {
                // Allocates deviceCount entries of dwSize bytes for the second call to fill.
                IntPtr pRawInputDeviceList = Marshal.AllocHGlobal((int)(dwSize * deviceCount));
                // Returns how many entries it stored, or -1 if a device came in since the first
                // call and the buffer is too small; then none is read.
                int stored = (int)GetRawInputDeviceList(pRawInputDeviceList, ref deviceCount, (uint)dwSize);

                // Each entry is read at offset dwSize * i from the start of the buffer.
                for (int i = 0; i < stored; i++)
                {
                    uint pcbSize = 0;
                    // Copies entry i out of unmanaged memory.
                    RAWINPUTDEVICELIST rid = (RAWINPUTDEVICELIST)
                        (Marshal.PtrToStructure(new System.IntPtr((pRawInputDeviceList.ToInt64() + (dwSize * i))), typeof(RAWINPUTDEVICELIST)));

                    // Sizing call: sets pcbSize to the bytes needed for the name. Devices whose
                    // size comes back as zero are skipped.
                    GetRawInputDeviceInfo(rid.hDevice, RIDI_DEVICENAME, IntPtr.Zero, ref pcbSize);

                    if (pcbSize > 0)
                    {
                        IntPtr pData = Marshal.AllocHGlobal((int)pcbSize);
                        GetRawInputDeviceInfo(rid.hDevice, RIDI_DEVICENAME, pData, ref pcbSize);
                        string deviceName = Marshal.PtrToStringAnsi(pData);

                        //Ignore terminal services devices
                        if (deviceName.ToUpper().Contains("ROOT"))
                        {
                            // Freed here too because continue skips the free at the end of the
                            // loop.
                            Marshal.FreeHGlobal(pData);
                            continue;
                        }

                        //Drop other than keyboards            
                        if (rid.dwType == RIM_TYPEKEYBOARD || rid.dwType == RIM_TYPEHID)
                        {
                            // Both keyboard and HID devices get this far. ReadReg's class check
                            // then decides whether they are added.
                            DeviceInfo dInfo = new DeviceInfo();
                            dInfo.deviceName = Marshal.PtrToStringAnsi(pData);
                            dInfo.deviceHandle = rid.hDevice;
                            dInfo.deviceType = GetDeviceType(rid.dwType);

                            // Even a device that is not added costs a registry lookup, and its
                            // DeviceInfo is discarded.
                            bool isKeyboard = false;
                            string report = ReadReg(deviceName, ref isKeyboard);                            

                            dInfo.Name = report;
                            // A handle already in the table is neither added nor counted again.
                            if (!deviceList.Contains(rid.hDevice))
                            {
                                if (isKeyboard)
                                {
                                    numberOfDevices++;
                                    deviceList.Add(rid.hDevice, dInfo);
                                }
                            }
                        }
                        Marshal.FreeHGlobal(pData);
                    }
                }
                Marshal.FreeHGlobal(pRawInputDeviceList);
                return numberOfDevices;
            }
            else
            {
                throw new ApplicationException("An error occurred while retrieving the list of devices.");
            }
        }

        public void ProcessInputCommand(Message message)
        {
            // Two calls: the first, with no buffer, only sets dwSize; the second must copy exactly
            // dwSize bytes or the input is ignored.
            uint dwSize = 0;

            // First call to GetRawInputData sets the value of dwSize which
            // can then be used to allocate the appropriate amount of memory, 
            // storing the pointer in "buffer".
            GetRawInputData(message.LParam, RID_INPUT, IntPtr.Zero, ref dwSize, (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER)));
            // Freed in finally, including on the early return and the throw below.
            IntPtr buffer = Marshal.AllocHGlobal((int)dwSize);

            // Each early return and throw below still passes through finally and frees buffer.
            try
            {
                // Check that buffer points to something, and then call
                // GetRawInputData again to fill the allocated memory with
                // information about the input.
                if (buffer != IntPtr.Zero && GetRawInputData(message.LParam, RID_INPUT, buffer, ref dwSize,
                        (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER))) == dwSize)
                {
                    // Store the message information in "raw", then check
                    // that the input comes from a keyboard device before
                    // processing it to raise an appropriate KeyPressed event.
                    RAWINPUT raw = (RAWINPUT)Marshal.PtrToStructure(buffer, typeof(RAWINPUT));
                    // The keyboard data follows the header, whose size depends on the process's
                    // pointer size (16 bytes in a 32-bit process, 24 in a 64-bit one).
                    RAWKEYBOARD keyboard = (RAWKEYBOARD)Marshal.PtrToStructure(
                        new IntPtr(buffer.ToInt64() + Marshal.SizeOf(typeof(RAWINPUTHEADER))), typeof(RAWKEYBOARD));

                    // Only key-down messages from keyboards go on; key-up and all mouse and HID
                    // input are dropped.
                    if (raw.header.dwType == RIM_TYPEKEYBOARD
                        && keyboard.Message == WM_KEYDOWN)
                    {
                        ushort key = keyboard.VKey;

                        bool shift = (GetKeyState(VK_SHIFT) & 0x80) == 0x80;
                        bool isCapsLock = GetKeyState(VK_CAPITAL) != 0;

                        // Key codes above VK_LAST_KEY (0xFE) raise no event.
                        if (key > VK_LAST_KEY)
                        {
                            // this key doesn't map to a System.Windows.Input.Key enumeration value, so ignore it
                            return;
                        }

                        DeviceInfo dInfo = null;
                        // A handle missing from deviceList means EnumerateDevices did not run or
                        // did not add this device.
                        if (deviceList.Contains(raw.header.hDevice))
                        {
                            // This stored instance is changed and passed to the handler, so a
                            // handler that keeps it sees later keys.
                            dInfo = (DeviceInfo)deviceList[raw.header.hDevice];
                            dInfo.key = key;

                            // ToAscii takes the 256-byte virtual-key state array from
                            // GetKeyboardState.
                            byte[] keyState = new byte[256];
                            GetKeyboardState(keyState);
                            byte[] outBuff = new byte[2];
                            // Returns 1 when the key gives one character; 0, 2 or a negative
                            // result raises no event.
                            int numChars = ToAscii(keyboard.VKey, keyboard.MakeCode, keyState, outBuff, keyboard.Flags);

                            if (numChars == 1)
                            {
                                char c = (char)outBuff[0];
                                // Upper-cases a letter only when exactly one of Caps Lock and
                                // Shift is in effect.
                                if (isCapsLock ^ shift)
                                {
                                    if (Char.IsLetter(c))
                                    {
                                        c = Char.ToUpper(c);
                                    }
                                }
                                dInfo.vKey = c.ToString();
                                if (KeyPressed != null)
                                    KeyPressed(this, new KeyControlEventArgs(dInfo, DeviceType.Key));
                            }
                        }
                        else
                        {
                            // Thrown from inside the message handler, so it reaches whoever
                            // forwarded the message.
                            string s = String.Format("Handle :{0} was not in hashtable. The device "
                                + "may support more than one handle or usage page, and is probably not "
                                + "a standard keyboard.", raw.header.hDevice);

                            throw (new ApplicationException(s));
                        }
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Extracts information from the Message object to determine if the source
        /// of the input is OEM, Mouse or Key.
        /// </summary>
        /// <param name="param">LPARAM of the Message object.</param>
        /// <returns>Enum determining the device.</returns>
        private DeviceType GetDevice(int param)
        {
            DeviceType deviceType;
            // Takes the high word of lParam and keeps its top four bits. For example, 0x10020000
            // gives 0x1002 & 0xF000 = 0x1000, which is OEM. Anything not OEM or mouse counts as
            // Key.
            switch ((ushort)(param >> 16) & FAPPCOMMAND_MASK)
            {
                case FAPPCOMMAND_OEM:
                    deviceType = DeviceType.OEM;
                    break;
                case FAPPCOMMAND_MOUSE:
                    deviceType = DeviceType.Mouse;
                    break;
                default:
                    deviceType = DeviceType.Key;
                    break;
            }
            return deviceType;
        }

        /// <summary>
        /// Call this from the window's WndProc. Only WM_INPUT is handled; every other message is
        /// ignored.
        /// </summary>
        public void ProcessMessage(Message message)
        {
            switch (message.Msg)
            {
                case WM_INPUT:
                    ProcessInputCommand(message);
                    break;
            }
        }

        private string GetDeviceType(int device)
        {
            switch (device)
            {
                case RIM_TYPEKEYBOARD: return "KEYBOARD";
                case RIM_TYPEHID: return "HID";
                case RIM_TYPEMOUSE: return "MOUSE";
                default: return "UNKNOWN";
            }
        }

        [DllImport("User32.dll")]
        private static extern uint GetRawInputDeviceList(
            IntPtr pRawInputDeviceList, // array of raw input devices on system
            ref uint uiNumDevices,      // number of devices in the array
            uint cbSize);               // size of the struct - RAWINPUTDEVICELIST

        [DllImport("User32.dll")]
        private static extern uint GetRawInputDeviceInfo(
            IntPtr hDevice,             // raw input device
            uint uiCommand,             // flag indicating what to retrieve
            IntPtr pData,               // either a pointer to a block of memory, or null
            ref uint pcbSize);          // size, in bytes, of the data to be returned

        [DllImport("User32.dll")]
        private static extern bool RegisterRawInputDevices(
            RAWINPUTDEVICE[] pRawInputDevice,   // array of raw input device structs
            uint uiNumDevices,                  // number of elements in pRawInputDevice
            uint cbSize);                       // size of the RAWINPUTDEVICE struct

        /// <summary>
        /// The preferred way of retrieving the keyboard input would be to handle the 
        /// RI_KEYBOARD events. To that end, you would also use MapVirtualKeys for
        /// the shift state 
        ///     V = MapVirtualKeys( MakeCode, 3 ) 
        /// because you cannot trust that the 'vkey' field of the keyboard structure will
        /// carry a valid virtual key code. In some cases, like Shift and Control, the
        /// structure carries a generic VK_SHIFT, VK_CONTROL, rather than VK_LSHIFT and
        /// so on. By using MapVirtualKeys ...VKEY_TO_SCANCODE..., you get a reliable
        /// translation that tells you which Shift was pressed.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern uint GetRawInputData(
            IntPtr hRawInput,       // handle to the raw input
            uint uiCommand,         // command
            IntPtr pData,           // pointer to the data
            ref uint pcbSize,       // size in bytes of data returned
            uint cbSizeHeader);     // size in bytes of RAWINPUTHEADER struct

        [DllImport("user32")]
        private static extern int GetKeyboardState(byte[] pbKeyState);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern short GetKeyState(int vKey);

        [DllImport("user32")]
        private static extern int ToAscii(int uVirtKey, int uScanCode, byte[] lpbKeyState, byte[] lpwTransKey, int fuState);
    }
}
