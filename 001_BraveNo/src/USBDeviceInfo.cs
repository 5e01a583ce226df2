/*
 * Holds four strings describing a USB device attached to the PC. All four are set once in the
 * constructor and have private setters, so outside code can read them but not change them.
 */
using System.Management;

namespace BraveNo
{
   // information on a USB device connected to the PC
   class USBDeviceInfo
   {
      public USBDeviceInfo(string deviceID, string pnpDeviceID, string description, string name)
      {
         this.DeviceID = deviceID;
         this.PnpDeviceID = pnpDeviceID;
         this.Description = description;
         this.Name = name;      
      }
      public string DeviceID { get; private set; }
      public string PnpDeviceID { get; private set; }
      public string Description { get; private set; }
      public string Name { get; private set; }
   }
}
