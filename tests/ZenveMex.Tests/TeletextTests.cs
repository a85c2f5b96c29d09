using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using ProgDvbEngine;
using Xunit;

namespace ZenveMex.Tests
{
	// Teletext pages, as the teletext screen asks for them, from the engine stand-in.
	public class TeletextTests : IClassFixture<StartedEngine>
	{
		// The stand-in's own way in, where a real engine gets pages from the stream.
		[DllImport("libenginestub.so")] static extern byte EngineStub_PutTeletextPage(int page, int subpage, byte[] data, int length);

		readonly Teletext m_Teletext = new Teletext();

		public TeletextTests(StartedEngine e) { }

		/// <summary>
		/// The rows, each padded to 40 characters, as the page's 7-bit characters.
		/// </summary>
		static string Rows(params string[] rows)
		{
			var s = new StringBuilder();
			foreach (string row in rows)
				s.Append(row.PadRight(40));
			return s.ToString();
		}

		static void Put(int address, int subpage, string text)
		{
			byte[] data = Encoding.ASCII.GetBytes(text);
			Assert.Equal(1, EngineStub_PutTeletextPage(address, subpage, data, data.Length));
		}

		// A page that is there is read back as its text; one that is not, or a subpage it lacks,
		// is null and leaves the update count as it was.
		[Fact]
		public void Page_IsReadBackAsText()
		{
			string page = Rows("P301 NEWS", "Weather: sunny, 21 C");
			Put(0x301, 0, page);

			int update = 0;
			Assert.Equal(page, m_Teletext.GetPage(301, 0, ref update));
			Assert.NotEqual(0, update);

			int missing = 7;
			Assert.Null(m_Teletext.GetPage(899, 0, ref missing));
			Assert.Null(m_Teletext.GetPage(301, 1, ref missing));
			Assert.Equal(7, missing);
		}

		[Fact]
		public void PagesAndSubpages_ArePresentAsTheEngineHoldsThem()
		{
			uint total = 0;
			int count = 0;
			m_Teletext.GetTeletextState(0, ref total, new List<int>(), new List<int>(), ref count);

			Put(0x302, 0, Rows("first"));
			Put(0x302, 2, Rows("third"));

			var pages = new bool[1000];
			Assert.True(m_Teletext.GetPresentPageArray(pages));
			Assert.True(pages[302]);
			Assert.False(pages[303]);

			var subpages = new bool[102];
			m_Teletext.GetPresentSubPageArray(302, subpages);
			Assert.Equal(new[] { true, false, true, false }, new[] { subpages[0], subpages[1], subpages[2], subpages[3] });

			var arrivedPages = new List<int>();
			var arrivedSubpages = new List<int>();
			Assert.True(m_Teletext.GetTeletextState(total + 1, ref total, arrivedPages, arrivedSubpages, ref count));
			Assert.Equal(new[] { 302, 302 }, arrivedPages);
			Assert.Equal(new[] { 0, 2 }, arrivedSubpages);
			Assert.False(m_Teletext.GetTeletextState(total + 1, ref total, new List<int>(), new List<int>(), ref count));
		}

		[Fact]
		public void CodePage_ChangesTheNationalCharacters()
		{
			Put(0x303, 0, Rows("[Strasse] {x}&"));
			int update = 0;
			m_Teletext.EnableParser(true, Teletext.ECodePage.GermanEnc);
			try
			{
				Assert.StartsWith("ÄStrasseÜ äxü&", m_Teletext.GetPage(303, 0, ref update));
				m_Teletext.SetCodePage(Teletext.ECodePage.FrenchEnc);
				Assert.StartsWith("ëStrasseù âxû&", m_Teletext.GetPage(303, 0, ref update));
				m_Teletext.SetCodePage(Teletext.ECodePage.RussianBulgarianEnc);
				Assert.StartsWith("ШСтрассеЩ шьщы", m_Teletext.GetPage(303, 0, ref update));
				m_Teletext.SetCodePage(Teletext.ECodePage.UnknownEnc);
				Assert.StartsWith("[Strasse] {x}&", m_Teletext.GetPage(303, 0, ref update));
			}
			finally { m_Teletext.EnableParser(false, Teletext.ECodePage.UnknownEnc); }
		}
	}
}
