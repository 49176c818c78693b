/*
 * An empty class: the type exists, but it holds no state or methods.
 */
namespace FlareTic.Core.Inputs.Usb
{
    public class UsbDetector
    {
    }
}
