// Stand-in for the platform's on-screen display manager types: the remote-control keys and the
// dialog kinds the UI's popups (the IOSDManager in UIApi.m_pOsdManager) are asked about.
namespace ProgDvbNet
{
	public static class COSDManager
	{
		public enum EDialogType
		{
			None,
			Volume,
			Zoom,
		}

		/// <summary>
		/// Remote-control keys. The UI names one key in several ways; the names of one key share
		/// its value, so every handler sees it. Digits are 0 to 9, as the UI reads them as numbers.
		/// </summary>
		public enum EKeys
		{
			None = -1, NULL = None, notdefine = None, Key_Invalid = None,

			Zero = 0, One, Two, Three, Four, Five, Six, Seven, Eight, Nine,
			_0 = 0, _1, _2, _3, _4, _5, _6, _7, _8, _9,
			ZERO = 0, ONE, TWO, THREE, FOUR, FIVE, SIX, SEVEN, EIGHT, NINE,
			Key_0 = 0, Key_1, Key_2, Key_3, Key_4, Key_5, Key_6, Key_7, Key_8, Key_9,
			KEY_0 = 0, KEY_1, KEY_2, KEY_3, KEY_4, KEY_5, KEY_6, KEY_7, KEY_8, KEY_9,
			Digit0 = 0, Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9,
			eKBD_KEY_0 = 0, eKBD_KEY_1, eKBD_KEY_2, eKBD_KEY_3, eKBD_KEY_4, eKBD_KEY_5, eKBD_KEY_6, eKBD_KEY_7, eKBD_KEY_8, eKBD_KEY_9,
			vk0 = 0, vk1, vk2, vk3, vk4, vk5, vk6, vk7, vk8, vk9,
			BUTTON_NUMERIC_0 = 0, BUTTON_NUMERIC_1, BUTTON_NUMERIC_2, BUTTON_NUMERIC_3,

			Left = 10, LEFT = Left, Key_Left = Left, Key_VK_LEFT = Left, KEY_LEFT = Left, cLeft = Left, RC_Left = Left, RCLeft = Left, BUTTON_LEFT = Left, eKBD_KEY_LEFT = Left,
			Right = 11, RIGHT = Right, Key_Right = Right, Key_VK_RIGHT = Right, KEY_RIGHT = Right, cRight = Right, RC_Right = Right, RCRight = Right, BUTTON_RIGHT = Right, eKBD_KEY_RIGHT = Right,
			Up = 12, UP = Up, Key_Up = Up, Key_VK_UP = Up, KEY_UP = Up, cUp = Up, RC_Up = Up, RCUp = Up, BUTTON_UP = Up, eKBD_KEY_UP = Up, vkUp = Up, CursorUp = Up,
			Down = 13, DOWN = Down, Key_Down = Down, Key_VK_DOWN = Down, KEY_DOWN = Down, cDown = Down, RC_Down = Down, RCDown = Down, BUTTON_DOWN = Down, eKBD_KEY_DN = Down, vkDown = Down, CursorDown = Down,
			OK = 14, Ok = OK, ENTER = OK, Key_OK = OK, KEY_OK = OK, Key_VK_SELECT = OK, RC_Select = OK, Select = OK, BUTTON_CENTER = OK, vkOK = OK,
			CANCEL = 15, Cancel = CANCEL, Key_ESC = CANCEL, Key_Escape = CANCEL, kCANCEL = CANCEL, vkEscape = CANCEL,
			Back = 16, RETURN = Back, kNAV_BACK = Back,
			Menu = 17, vkPopup = Menu,
			Key_RED = 18, Key_GREEN = 19, Key_YELLOW = 20, BLUE = 21, Key_BLUE = BLUE,
			ChannelUp = 22, NextChannel = ChannelUp, ChannelDown = 23, PreviousChannel = ChannelDown,
			PageUp = 24, BUTTON_ROW_UP = PageUp, PageDown = 25, BUTTON_ROW_DOWN = PageDown,
			Info = 26, Record = 27, Power = 28, Standby = 29, Input1 = 30, Input2 = 31, CHANNELS = 32,
			Last = 33, MultifeedNext = 34, MultifeedNextSTB = 35, NextProgram = 36, eKBD_KEY_EPG = 37, vkEnter = 38,
		}
	}
}
