using System;
using System.Collections.Generic;
using System.Text;

namespace ProgDvbEngine
{
	/// <summary>
	/// The teletext screen's calls, over Module1.Teletext_GetData and Module1.Teletext_SetSettings.
	///
	/// Pages are numbered 100 to 899; the engine addresses a page by the same digits read as hex
	/// (page 100 = 0x100). Subpages count from 0; subpage -1 asks for the one that came last.
	///
	/// STeletextPage (stand-in layout, 1044 bytes): i32 page@0, i32 subpage@4 (in: -1 = the last
	/// one), i32 subpageCount@8, i32 length@12, data[1024]@16, u32 update@1040 (the arrival number:
	/// 1, 2, ... in the order pages arrive). The data are the page's rows, 40 bytes each, row 0
	/// the header, as teletext 7-bit characters. GetPage turns them into the screen's string:
	/// alphanumeric colours 0x00-0x07 become 0x10-0x17, the screen's colour codes; after a mosaic
	/// colour (0x10-0x17) the codes 0x20-0x3F and 0x60-0x7F become GetPsevdoCodepage() + code,
	/// which the screen draws as 2x3 blocks; the 13 national positions take the characters of
	/// the code page set in the engine, and 0x40-0x7F its letters where it has letters of its own
	/// (Russian/Bulgarian also has ы at 0x26).
	///
	/// STeletextSettings (stand-in layout, 8 bytes): i32 enabled@0, i32 codePage@4 (ECodePage).
	/// Form 1 hands them to the engine, form 0 reads them back.
	/// </summary>
	public unsafe partial class Teletext
	{
		const int PageSize = 1044, SettingsSize = 8, DataOffset = 16, DataSize = 1024, UpdateOffset = 1040;
		const int RowLength = 40, FirstPage = 100, LastPage = 899, MaxSubpages = 100;
		const int FormGet = 0, FormSet = 1;

		/// <summary>
		/// The characters at # $ @ [ \ ] ^ _ ` { | } ~ for each code page that has a national
		/// option set. The others keep these characters.
		/// </summary>
		const string NationalPositions = "#$@[\\]^_`{|}~";
		static readonly Dictionary<ECodePage, string> m_National = new Dictionary<ECodePage, string>
		{
			{ ECodePage.Czech, "#ůčťžýířéáěúš" },
			{ ECodePage.Danish, "#¤ÉÆØÅÜ_éæøåü" },
			{ ECodePage.Estonian, "#õŠÄÖŽÜÕšäöžü" },
			{ ECodePage.French, "éïàëêùî#èâôûç" },
			{ ECodePage.German, "#$§ÄÖÜ^_°äöüß" },
			{ ECodePage.Italian, "£$é°ç→↑#ùàòèì" },
			{ ECodePage.Lithuanian, "#$ŠėęŽčūšąųžį" },
			{ ECodePage.Polish, "#ńąƵŚŁćóężśłź" },
			{ ECodePage.Portuguese, "ç$¡áéíóú¿üñèà" },
			{ ECodePage.Romaian, "#¤ŢÂŞĂÎıţâşăî" },
			{ ECodePage.Slovak, "#ËČĆŽĐŠëčćžđš" },
			{ ECodePage.Swedish, "#¤ÉÄÖÅÜ_éäöåü" },
			{ ECodePage.Turkish, "₺ğİŞÖÇÜĞışöçü" },
		};

		/// <summary>
		/// The characters at 0x40 to 0x7F for each code page whose set has letters of its own in
		/// place of the Latin ones. Arabic is written as the shapes its set draws, escaped as
		/// it reads right to left.
		/// </summary>
		static readonly Dictionary<ECodePage, string> m_Letters = new Dictionary<ECodePage, string>
		{
			{ ECodePage.Russian, "ЮАБЦДЕФГХИЙКЛМНОПЯРСТУЖВЬЪЗШЭЩЧЫюабцдефгхийклмнопярстужвьъзшэщч■" },
			{ ECodePage.Arabic, "\uFE94\uFE80\uFE92\uFE8F\uFE98\uFE95\uFE8E\uFE8D\uFE91\uFE93\uFE97\uFE9B\uFE9F\uFEA3\uFEA7\uFEA9"
				+ "\uFEAB\uFEAD\uFEAF\uFEB3\uFEB7\uFEBB\uFEBF\uFEC3\uFEC7\uFECB\uFECF\uFE9C\uFEA0\uFEA4\uFEA8#"
				+ "\u0640\uFED3\uFED7\uFEDB\uFEDF\uFEE3\uFEE7\uFEEB\uFEED\uFEEF\uFEF3\uFE99\uFE9D\uFEA1\uFEA5\uFEF4"
				+ "\uFEC9\uFECC\uFED0\uFED4\uFED1\uFED8\uFED5\uFED9\uFEE0\uFEDD\uFEE4\uFEE1\uFEE8\uFEE5\uFEFB\u25A0" },
		};

		/// <summary>
		/// Each enable is matched by a disable; the parser runs while any is left. The code page is
		/// set when enabling and kept when disabling.
		/// </summary>
		public void EnableParser(bool enable, ECodePage codePage)
		{
			m_EnableCounter = Math.Max(0, m_EnableCounter + (enable ? 1 : -1));
			ChangeSettings(m_EnableCounter > 0 ? 1 : 0, enable ? (int)codePage : -1);
		}

		public void SetCodePage(ECodePage codePage)
		{
			ChangeSettings(-1, (int)codePage);
		}

		/// <summary>
		/// The page as the screen draws it (see above), or null when the engine holds no such page.
		/// numberOfUpdate gets the page's arrival number.
		/// </summary>
		public string GetPage(int page, int subpage, ref int numberOfUpdate)
		{
			byte* p = stackalloc byte[PageSize];
			if (!ReadPage(page, subpage, p))
				return null;
			numberOfUpdate = *(int*)(p + UpdateOffset);
			int* s = stackalloc int[SettingsSize / 4];
			string national = null, letters = null;
			var codePage = ECodePage.Unknow;
			if (Module1.Teletext_SetSettings(FormGet, (STeletextSettings*)s))
			{
				codePage = (ECodePage)s[1];
				m_National.TryGetValue(codePage, out national);
				m_Letters.TryGetValue(codePage, out letters);
			}

			int length = Math.Min(*(int*)(p + 12), DataSize);
			var text = new StringBuilder(length);
			bool mosaic = false;
			for (int i = 0; i < length; i++)
			{
				int c = p[DataOffset + i] & 0x7F, k;
				if (i % RowLength == 0)
					mosaic = false;
				if (c < 0x08)
				{
					mosaic = false;
					c |= 0x10;
				}
				else if (c >= 0x10 && c < 0x18)
					mosaic = true;
				else if (mosaic && (c & 0x20) != 0)
					c += GetPsevdoCodepage();
				else if (letters != null && c >= 0x40)
					c = letters[c - 0x40];
				else if (c == '&' && codePage == ECodePage.Russian)
					c = 'ы';
				else if (national != null && (k = NationalPositions.IndexOf((char)c)) >= 0)
					c = national[k];
				text.Append((char)c);
			}
			return text.ToString();
		}

		/// <summary>
		/// Sets pages[n] for each page number n the engine holds; always fills the array.
		/// </summary>
		public bool GetPresentPageArray(bool[] pages)
		{
			byte* p = stackalloc byte[PageSize];
			for (int i = 0; i < pages.Length; i++)
				pages[i] = ReadPage(i, -1, p);
			return true;
		}

		public void GetPresentSubPageArray(int page, bool[] subpages)
		{
			byte* p = stackalloc byte[PageSize];
			for (int i = 0; i < subpages.Length; i++)
				subpages[i] = ReadPage(page, i, p);
		}

		/// <summary>
		/// The page/subpage pairs that arrived with arrival number from or later, in arrival order;
		/// total gets the last arrival number and count the number of pairs. False when none.
		/// </summary>
		public bool GetTeletextState(uint from, ref uint total, List<int> pages, List<int> subpages, ref int count)
		{
			var arrived = new SortedDictionary<uint, int>(); // arrival number -> page * MaxSubpages + subpage
			byte* p = stackalloc byte[PageSize];
			for (int page = FirstPage; page <= LastPage; page++)
			{
				// Subpage -1 gives the page's last arrival, so an older one has none newer.
				if (!ReadPage(page, -1, p) || *(uint*)(p + UpdateOffset) < from)
					continue;
				int left = *(int*)(p + 8);
				for (int sub = 0; sub < MaxSubpages && left > 0; sub++)
				{
					if (!ReadPage(page, sub, p))
						continue;
					left--;
					uint update = *(uint*)(p + UpdateOffset);
					if (update >= from)
						arrived[update] = page * MaxSubpages + sub;
				}
			}
			if (arrived.Count == 0)
				return false;
			foreach (KeyValuePair<uint, int> a in arrived)
			{
				total = a.Key;
				pages.Add(a.Value / MaxSubpages);
				subpages.Add(a.Value % MaxSubpages);
			}
			count = arrived.Count;
			return true;
		}

		static bool ReadPage(int page, int subpage, byte* p)
		{
			if (page < FirstPage || page > LastPage)
				return false;
			*(int*)(p + 4) = subpage;
			int address = page / 100 << 8 | page / 10 % 10 << 4 | page % 10;
			return Module1.Teletext_GetData(address, (STeletextPage*)p);
		}

		/// <summary>
		/// Reads the engine's settings and hands them back with the given values; -1 keeps one.
		/// </summary>
		static void ChangeSettings(int enabled, int codePage)
		{
			int* s = stackalloc int[SettingsSize / 4];
			s[0] = s[1] = 0;
			Module1.Teletext_SetSettings(FormGet, (STeletextSettings*)s);
			if (enabled >= 0)
				s[0] = enabled;
			if (codePage >= 0)
				s[1] = codePage;
			Module1.Teletext_SetSettings(FormSet, (STeletextSettings*)s);
		}
	}
}
