/*
 * Error codes: READER_ERROR covers handle and drive discovery, and ERROR holds category bases
 * spaced 0x10 apart, except ERROR_CARD_SYSTEM at 0x32.
 */
namespace Reader
{
    enum READER_ERROR
    {
        ERROR_OPEN_HANDLE = 0x2000,
        ERROR_NO_AVAILABLE_DRIVES = 0x2001,
    }

    enum ERROR
    {
        ERROR_TYPE_USB_IO = 0x10,
        ERROR_USB_PORT = 0x11,
        ERROR_FILE_SYSTEM_VOLUMN = 0x20,
        ERROR_SMART_BASE = 0x30,
        ERROR_CARD_SYSTEM = 0x32,
        ERROR_FILE = 0x40,
        ERROR_INI_FILE = 0x50,
        ERROR_SD_CMD = 0x60,
        ERROR_SD_CARD = 0x70,
        ERROR_SD_VENDOR_MODE = 0x80,
        ERROR_USER_OP = 0x90,
        ERROR_FLASH = 0xA0,
        ERROR_MEMORY = 0xB0,
    }
}
