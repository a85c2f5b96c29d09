/*
 * Carries the settings and counters a gateway-server dialog exchanges: the requested operation,
 * login and password, lists of video and audio encoders with selected indexes, bitrate and quality
 * values, optional resize dimensions, and traffic, error and connection state.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using System.Net.Cache;

namespace ProgDvbEngine
{
	namespace Dialogs
	{
		public class InternetGateServer : Base
		{
			/// <summary>
			/// что хочет программа - в44 диалог?
			/// </summary>
			public EOperation	m_Operation;

			public string	m_Login;

			public string	m_Password;

			public List<string> m_VideoEncoders;

			public int m_VideoEncoderIndex;

			public int 	m_VideoBitrate;

			public int 	m_VideoQuality;

			public List<string> m_AudioEncoders;

			public int m_AudioEncoderIndex;

			public int m_AudioBitrate;

			public bool m_bResize;

			public int m_ResizeWidth;

			public int m_ResizeHeight;

			public long m_Traffic;

			public int m_Errors;

			public bool m_Connected;
		};
	}
}
