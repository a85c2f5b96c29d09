using ProgDvbEngine;
using Xunit;

namespace ZenveMex.Tests
{
	// The volume and equalizer popups' engine jobs: volume, equalizer bands and spectrum, as the
	// popups ask for them, against the engine stand-in.
	public class AudioProcessorTests : IClassFixture<StartedEngine>
	{
		/// <summary>
		/// The fixture is taken only so xUnit starts the engine before these tests.
		/// </summary>
		public AudioProcessorTests(StartedEngine e) { }

		[Fact]
		public void Volume_IsSetAndReadBack()
		{
			int reports = 0;
			System.EventHandler report = (s, e) => reports++;
			Engine.OnUpdateMuteAndVolume += report;
			try
			{
				AV.SetVolume2(35, false);
				int volume;
				bool mute;
				Assert.True(AV.GetVolume(out volume, out mute));
				Assert.Equal(35, volume);
				Assert.False(mute);
				// One SetVolume2 call must raise exactly one mute-and-volume report; the finally
				// block unhooks the counter so later changes do not reach it.
				Assert.Equal(1, reports);
			}
			finally { Engine.OnUpdateMuteAndVolume -= report; }
		}

		[Fact]
		public void EqualizerBands_AreSetAndReadBack()
		{
			int[] bands = { -200, -100, 0, 50, 100, 150, 200, 10, 20, 30 };
			Assert.True(AudioProcessor.Equalizer_SetBands(40, bands));

			int preAmp = 0;
			// Ten slots, one for each band set above.
			int[] read = new int[10];
			Assert.True(AudioProcessor.Equalizer_GetBands(ref preAmp, read));
			Assert.Equal(40, preAmp);
			Assert.Equal(bands, read);
		}

		[Fact]
		public void Spectrum_IsGivenOnlyWhileEnabled()
		{
			Assert.True(AudioProcessor.ApSpecterEnable(false));
			Assert.Null(AudioProcessor.ApSpecterGetValues(50, 100));

			Assert.True(AudioProcessor.ApSpecterEnable(true));
			int[] values = AudioProcessor.ApSpecterGetValues(50, 100);
			Assert.NotNull(values);
			Assert.Equal(50, values.Length);
			Assert.True(AV.IsAudioProcessorPressent());
			// Switched off again so the spectrum stays disabled for later tests.
			AudioProcessor.ApSpecterEnable(false);
		}
	}
}
