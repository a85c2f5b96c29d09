/*
 * Backs an equalizer panel that keeps ten band gains and a preamp in step with the audio-processor
 * settings and fills a spectrum graph from the audio processor. Band values live in a static array
 * shared by every instance. Each EqualizerItem indexes into that array, clamps what is written,
 * and forwards it to the settings unless IsBandsInitializing is set; InitEqValues sets that flag
 * while copying the settings in, so they are not written back. A DispatcherTimer enabled during
 * construction ticks every 50 ms. Each tick pulls spectrum data into SpectrumItems and checks
 * again whether a processor is present, enabling or disabling the controls to match. Loaded and
 * Closing switch the processor's spectrum output on and off around this polling.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using ProgDvbCommon;
using ProgDvbNet;
using ProgDvbEngine;
using ZenveMex.Common;
using ZenveMex.Media;
using ZenveMex.ViewModels;
using System.Collections.ObjectModel;

namespace ZenveMex.UserControls
{
	public class EqualizerViewModel: BaseViewModel
	{
		/// <summary>
		/// Static, so every EqualizerViewModel sees the same ten gains; index i matches
		/// BandNames[i] and _equalizerItems[i].
		/// </summary>
		static readonly int[] BandValues = new int[10];
		/// <summary>
		/// Property names raised after band changes; the order must match the index each BandXxx
		/// property passes to GetBand and SetBand.
		/// </summary>
		static readonly string[] BandNames = { "Band60", "Band160", "Band310", "Band600", "Band1K", "Band3K", "Band6K", "Band12K", "Band14K", "Band16K" };
		static int _preAmp;
		const int MaxSpectrCount = 50;
		/// <summary>
		/// While true, the band and preamp setters update only local state and skip writing to the
		/// settings.
		/// </summary>
		static bool IsBandsInitializing = false;
		readonly GraphCollection _spectrumItems = new GraphCollection();
		readonly DispatcherTimer _timer = new DispatcherTimer();
		bool _lastSpectrumRequestResult;
		/// <summary>
		/// Raw spectrum values; each ApSpecterGetValues call replaces the whole array.
		/// </summary>
		int[] _spectrValues = new int[MaxSpectrCount];
		/// <summary>
		/// Last values pushed to SpectrumItems, kept so a new frame can be compared against them.
		/// </summary>
		double[] _spectrumValuesD = new double[MaxSpectrCount];
		double _maximum;
		bool _isChecked = true;
		string _actionText;
		bool _isPresent;
		readonly EqualizerItem[] _equalizerItems = Enumerable.Range(0, 10).Select(r => new EqualizerItem { Index = r }).ToArray();
		readonly ObservableCollection<EqualizerPreset> _presets = new ObservableCollection<EqualizerPreset>();
		EqPresetsContextMenuViewModel _presetsContextMenu = new EqPresetsContextMenuViewModel();
		EqualizerControl _EqualizerControl;

		public EqualizerViewModel(EqualizerControl c)
		{
			_EqualizerControl = c;
			InitModel();
			this.CommandOn = new DelegateCommand(o => IsOn = true);
			this.CommandOff = new DelegateCommand(o => CommandOffCode());
		}

		private void CommandOffCode()
		{
			this.IsOff = true;
		}

		public GraphCollection SpectrumItems
		{
			get { return _spectrumItems; }
		}

		#region Model
		void InitModel()
		{
			ResetCommand = new DelegateCommand(_ => Reset());
			UpdateEnabledCommand = new DelegateCommand(_ => UpdateEnabledControls());

			// The timer is enabled here, so ticks start as soon as the view model is built, before
			// Loaded runs.
			_timer.Interval = TimeSpan.FromMilliseconds(50);
			_timer.IsEnabled = true;
			_timer.Tick += TimerTick;
			Array.Clear(_spectrValues, 0, _spectrValues.Length);
			InitEqValues();
		}
		void LoadPresets()
		{
			EqualizerPreset.LoadPresets(_presets, "", "", CMyOptions._m.m_APSettings);
			_presetsContextMenu.Items.Clear();

			for (int presetIndex = 0; presetIndex < _presets.Count; presetIndex++)
			{
				var preset = _presets[presetIndex];
				// Presets 0 to 8 get key values 1 to 9 (index 0 gives 1, index 8 gives 9); any
				// later preset gets -1.
				var hotkey = (COSDManager.EKeys) (presetIndex <= 8 ? 1 + presetIndex : -1);
				// preset is a new variable on each iteration, so each command applies its own
				// preset.
				var c = new EqPresetsContextMenuItemViewModel(preset.m_Name, hotkey, true, new DelegateCommand(o => SetPreset(preset)));
				_presetsContextMenu.Items.Add(c);
			}

			// A Cancel entry with a do-nothing command is always appended last.
			var cancelItem = new EqPresetsContextMenuItemViewModel(Loc.GetWpfString("Common.Cancel"), COSDManager.EKeys.None, true, new DelegateCommand(o => { }));
			_presetsContextMenu.Items.Add(cancelItem);
		}
		void Reset()
		{
			// Applies a default-constructed preset, whose values come from EqualizerPreset's own
			// defaults.
			SetPreset(new EqualizerPreset());
		}
		void SetPreset(EqualizerPreset preset)
		{
			// Hands the preset to the settings, then writes the preamp and bands straight into the
			// static fields. This skips the EqualizerItem clamp and write-back, so change
			// notifications are raised by hand for bindings to reread.
			CMyOptions._m.m_APSettings.SetPreset(preset);
			_preAmp = preset.m_PreAmp;
			OnPropertyChanged("PreAmp");
			for (int i = 0; i < 10; i++)
			{
				BandValues[i] = preset.m_Band[i];
				OnPropertyChanged(BandNames[i]);
			}
		}
		public void InitEqValues()
		{
			try
			{
				// Suppresses write-back, because the values being assigned come from the settings
				// themselves.
				IsBandsInitializing = true;
				PreAmp = CMyOptions._m.m_APSettings.EqMasterVolume;
				for (int b = 0; b < 10; b++)
				{
					_equalizerItems[b].Value = CMyOptions._m.m_APSettings.GetEqBand(b);
				}
			}
			finally
			{
				// Runs even if reading a band throws, so later user edits are not silently kept
				// out of the settings.
				IsBandsInitializing = false;
			}
			LoadPresets();
			UpdateEnabledControls();
		}
		public void StartTimer()
		{
			_timer.IsEnabled = true;
			_timer.Start();
		}
		public void StopTimer()
		{
			_timer.Stop();
			_timer.IsEnabled = false;
		}
		public void UpdateEnabledControls()
		{
			// A running timer is stopped for the refresh and restarted in finally. When TimerTick
			// calls this, its own timer is briefly stopped and started again.
			bool state = _timer.IsEnabled;
			if (state)
				StopTimer();
			try
			{
				bool f = AV.IsAudioProcessorPressent();
				_EqualizerControl.IsControlsEnabled = f;
				// Backing fields are set directly with notifications raised by hand, so ActionText
				// and IsPresent are announced on every call, even when unchanged.
				_actionText = f ? "Turn off" : "Turn on";
				_isPresent = f;
				OnPropertyChanged("ActionText");
				OnPropertyChanged("IsPresent");
				OnPropertyChanged("IsOn");
				OnPropertyChanged("IsOff");
			}
			finally
			{
				if (state)
					StartTimer();
			}
		}
		#endregion

		public ICommand ResetCommand { get; private set; }
		public ICommand UpdateEnabledCommand { get; private set; }

		#region ViewModel

		public double Maximum
		{
			get { return _maximum; }
			set
			{
				_maximum = value;
				OnPropertyChanged("Maximum");
			}
		}
		public int PreAmp
		{
			get { return _preAmp; }
			set
			{
				_preAmp = value;
				OnPropertyChanged("PreAmp");
				if (!IsBandsInitializing)
				{
					CMyOptions._m.m_APSettings.EqMasterVolume = value;
				}
			}
		}
		#region Int Band Properties
		public int Band60
		{
			get { return GetBand(0); }
			set { SetBand(0, value); }
		}
		public int Band160
		{
			get { return GetBand(1); }
			set { SetBand(1, value); }
		}
		public int Band310
		{
			get { return GetBand(2); }
			set { SetBand(2, value); }
		}
		public int Band600
		{
			get { return GetBand(3); }
			set { SetBand(3, value); }
		}
		public int Band1K
		{
			get { return GetBand(4); }
			set { SetBand(4, value); }
		}
		public int Band3K
		{
			get { return GetBand(5); }
			set { SetBand(5, value); }
		}
		public int Band6K
		{
			get { return GetBand(6); }
			set { SetBand(6, value); }
		}
		public int Band12K
		{
			get { return GetBand(7); }
			set { SetBand(7, value); }
		}
		public int Band14K
		{
			get { return GetBand(8); }
			set { SetBand(8, value); }
		}
		public int Band16K
		{
			get { return GetBand(9); }
			set { SetBand(9, value); }
		}
		#endregion
		public double ActualHeight { get; set; }
		public bool IsOn
		{
			get { return IsChecked; }
			set { IsChecked = value; }
		}
		public bool IsOff
		{
			get { return !IsChecked; }
			set { IsChecked = !value; }
		}
		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				if (_isChecked == value)
					return;
				_isChecked = value;
				OnPropertyChanged("IsChecked");
				OnPropertyChanged("IsOn");
				OnPropertyChanged("IsOff");
			}
		}
		public bool IsPresent
		{
			get { return _isPresent; }
			set
			{
				if (_isPresent == value)
					return;
				_isPresent = value;
				OnPropertyChanged("IsPresent");
			}
		}
		public string ActionText
		{
			get { return _actionText; }
			set
			{
				_actionText = value;
				OnPropertyChanged("ActionText");
			}
		}
		public ICommand CommandOn { get; private set; }
		public ICommand CommandOff { get; private set; }
		#endregion

		internal class EqualizerItem: BaseViewModel
		{
			public EqualizerItem()
			{
				// Default gain range. Value clamps to it, so 250 is stored as 200 and -300 as
				// -200.
				MinValue = -200;
				MaxValue = 200;
			}

			public int Index { get; set; }

			public int MinValue { get; set; }

			public int MaxValue { get; set; }

			public int Value
			{
				get
				{
					return BandValues[Index];
				}
				set
				{
					// The check compares the unclamped input. If 200 is stored, setting 250 passes
					// it, clamps to 200, and still raises Value and writes the settings.
					if (BandValues[Index] != value)
					{
						int t = value;
						if (t > MaxValue) t = MaxValue;
						if (t < MinValue) t = MinValue;
						BandValues[Index] = t;
						OnPropertyChanged("Value");
						if (!IsBandsInitializing)
						{
							CMyOptions._m.m_APSettings.SetEqBand(Index, t);
						}
					}
				}
			}
		}
		public void Closing()
		{
			_timer.IsEnabled = false;
			AudioProcessor.ApSpecterEnable(false);
		}
		public void Loaded()
		{
			try
			{
				AudioProcessor.ApSpecterEnable(true);
				// The timer runs only while an audio processor is present; when one is, the
				// controls are refreshed before the first spectrum read.
				_timer.IsEnabled = AV.IsAudioProcessorPressent();
				if (_timer.IsEnabled)
					UpdateEnabledControls();
				UpdateInformation();
				_timer.Start();
			}
			catch (Exception)
			{
			}
		}
		private void TimerTick(object sender, EventArgs e)
		{
			UpdateInformation();
			this.UpdateEnabledControls();
		}
		public void UpdateInformation()
		{
			// Spectrum values are requested already scaled to the control's SpectrumMaximumHeight,
			// truncated to an int.
			int value = (int)_EqualizerControl.SpectrumMaximumHeight;
			// Both arrays are reallocated when the control's bar count changes; _spectrumValuesD
			// must match SpectrCount for the copy loop below.
			if (_EqualizerControl.SpectrCount != _spectrumValuesD.Length)
			{
				_spectrValues = new int[_EqualizerControl.SpectrCount];
				_spectrumValuesD = new double[_EqualizerControl.SpectrCount];
			}

			_spectrValues = AudioProcessor.ApSpecterGetValues(_EqualizerControl.SpectrCount, value);
			// A null result means no spectrum data. It is compared with the control's enabled
			// state, and the controls are refreshed when the two disagree.
			bool result = _spectrValues != null;
			Maximum = value;
			if (result != _EqualizerControl.IsControlsEnabled)
				this.UpdateEnabledControls();
			
			if (result)
			{
				int j = 0;
				bool datachanged = false;
				for (int i = 0; i < _EqualizerControl.SpectrCount; i++)
				{
					if (_spectrValues[i] > j)
						j = _spectrValues[i];
				}
				// Values above Maximum are scaled down in proportion to the peak: with Maximum 100
				// and a peak of 200, a value of 150 becomes 75 and the peak becomes 100.
				if (j > Maximum)
				{
					for (int i = 0; i < _EqualizerControl.SpectrCount; i++)
						_spectrValues[i] = (int)((_spectrValues[i] * Maximum) / j);
				}

				for (int i = 0; i < _EqualizerControl.SpectrCount; i++)
				{
					if( _spectrumValuesD[i] != _spectrValues[i] )
						datachanged = true;
					_spectrumValuesD[i] = _spectrValues[i];
				}
				
				// SpectrumItems is rebuilt only when some bar changed, so a static signal does not
				// cause a reset on every 50 ms tick.
				if( datachanged )
					_spectrumItems.Reset(_spectrumValuesD);
			}
			else
			{
				// Clears the graph once, on the first failed request after a successful one.
				if(_lastSpectrumRequestResult)
				{
					_spectrumItems.Clear();
				}
			}
			
			_lastSpectrumRequestResult = result;
		}

		private int GetBand(int index)
		{
			return _equalizerItems[index].Value;
		}

		private void SetBand(int index, int value)
		{
			_equalizerItems[index].Value = value;
			// Also raises the BandXxx name, since the item raises only its own Value.
			OnPropertyChanged(BandNames[index]);
		}

		public EqPresetsContextMenuViewModel Presets
		{
			get { return _presetsContextMenu; }
		}
	}


	public class EqPresetsContextMenuItemViewModel : ContextMenuItemViewModel
	{
		public EqPresetsContextMenuItemViewModel(string header, COSDManager.EKeys hotKey, bool enabled, ICommand command) : base(header, hotKey, enabled, command)
		{
		}
	}
	
	public class EqPresetsContextMenuViewModel : ContextMenuViewModel<EqPresetsContextMenuItemViewModel>
	{
    }
}
