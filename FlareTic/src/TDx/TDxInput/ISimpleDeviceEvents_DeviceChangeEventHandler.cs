using System;
using System.Runtime.InteropServices;

namespace TDx.TDxInput
{
    /// <summary>
    /// SimpleDevice passes through events from _ISimpleDeviceEvents
    /// </summary>
    [Guid("7858b9e0-5793-4be4-9b53-661d922790d2")]
    public delegate void _ISimpleDeviceEvents_DeviceChangeEventHandler
    (
        [In] [MarshalAs(UnmanagedType.I4)] Int32 reserved
    );
}
