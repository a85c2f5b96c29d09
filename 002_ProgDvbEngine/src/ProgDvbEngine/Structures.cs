using System;
using ProgDvbEngine.Dialogs;
using BaseTypes;

namespace ProgDvbEngine
{
	/// <summary>
	/// Тип функции выдачи/приёма данных
	/// </summary>
	public enum EActionItemParamType
	{
		/// <summary>
		/// Describes how an action list function passes its data.
		/// </summary>
		None = 0, //!< функция не получает/не отдает никакой информации
		Channel=1, //!< функция получает/отдает информацию о канале
		FileName=2, //!< функция получает/отдает файловое имя
		Param=3,   //!< функция получает/отдает строковый параметр
		ChannelList=4 //!< функция получает/отдает список каналов
	}

	public enum ECamSlotStatus
	{
		Empty=0,
		Inserted, 
		OK, 
		Unknow 
	}

	/// <summary>
	/// Starts at 1 and is cast to the engine's EApplicationState, so the numbers must match.
	/// </summary>
	public enum EApplicationState2
	{
		Suspend=1,
		Resume,
		Minimization,
		Restore,
		UserSessionOpening,
		UserSessionClosing
	}

	/// <summary>
	/// The numeric gaps are deliberate values; the numbers are exchanged as they are.
	/// </summary>
	public enum EBandwidthAlias
	{
		Unknown = 0,
		Small	= 1,
		Medium	= 5,
		HD720	= 10,
		HD1080  = 11
	}

	/// <summary>
	/// тип лицензии
	/// </summary>
	public enum ELicenceType
	{ 
		Freeware			= 0, 
		Pro			 = 1,
		ZALNETIA		= 2,
		Dvb_T_Only			= 3
	}


	public enum ELnbTypes
	{ 
		KuUniversal			= 0, 
		KuCircular			= 1,
		CBand				= 2,
		StackedCBand		= 3
	}

	/// <summary>
	/// Модули
	/// </summary>
	public enum EModuleClass
	{
		/// <summary>
		/// Numeric class codes used when listing modules.
		/// </summary>
		None			= 0, // ошибочное
		ProgDvbModule_All				= 1, // все, которые вообще можно перебрать
		Control			= 2, // абстрактный модуль управления телевидением
		Visualization	= 3, // модуль обработки видео/аудио изображений
		ProgDvbModule_OfCurrentChannel = 4, // тот, который в настоящий момент в наличии
		ProgDvbModule_Loaded = 5     // тот, который в настоящий момент в наличии
	}

	//- 14.11.09 ---------------------------------------
	/// <summary>
	/// Тип видео фильтра
	/// </summary>
	public enum EDsFilterType
	{
		/// <summary>
		/// Values are grouped by hundreds: video codecs below 100, audio from 101, WMV encoders at
		/// 201 and 202, and post-processing at 300.
		/// </summary>
		VideoWmvEncoder=202,
		AudioWmvEncoder=201,
		AudioVorbis=108,
		AudioMp3= 107,
		AudioWMA= 106,
		AudioAac= 105,
		AudioAc3= 104,
		AudioMPEG= 103,
		AudioRender= 102,
		AudioLines= 101,
		VideoPostProcessor= 300,
		VideoVP6=9,
		VideoH263=8,
		VideoMPEG43 =   7,
		VideoMPEG4s = 6,
		VideoMPEG4 = 5,
		VideoWMV = 3,
		VideoH265Hevc = 10,
		VideoH264 = 2,
		VideoMpeg2 = 1
	}

	//-------------------------------------------------
 
	/// <summary>
	/// состояние регистрации
	/// </summary>
	public enum ERegistrationState
	{
		/// <summary>
		/// ну какая неожиданность
		/// </summary>
		Registred		= 0, 

		/// <summary>
		/// триал
		/// </summary>
		Trial			= 1,
		/// <summary>
		/// A different enum from Dialogs.ERegistrationState, so be careful which one is meant.
		/// </summary>
		InvalidKey		= 2,

		/// <summary>
		/// Registered with a limited licence; the UI keeps asking for activation.
		/// </summary>
		Limited			= 3
	}
//- информация о типе сигнала -------------------------------------

public enum EDeviceState
{
	/// <summary>
	/// Идет запуск
	/// </summary>
	Started = 3, //!< запуск

		/// <summary>
		/// Устройство запущено но не все прошло нормально
		/// Полезно для модулей пользовательского интерфейса,
		/// чтобы иметь возможность запустить CAM модуль, dish network и т.д.
		/// </summary>
	EnabledButError = 2, //!< запущено, но не все нормально

		/// <summary>
		/// Критическая ошибка настроек.
		/// Например, нет возможности связать фильтры вместе.
		/// </summary>
	ImpossibleForStart = 1, //!< запуск невозможен

	/// <summary>
	/// оно ни как не 'в строю'
	/// </summary>
	None = 0 //!< ...
}

/// <summary>
/// Bit flags; several capabilities can be combined, for example CI | FullTs.
/// </summary>
[Flags]
public enum EDeviceCaps
{
	None = 0, //!< ничего нет

	/// <summary>
	/// Устройство поддерживает генератор 22Khz
	/// </summary>
	c22Khz = (1<<23), //!< генератор 22Khz

	/// <summary>
	/// Этот тип устойства исключен из автоматического поиска.
	/// </summary>
	NoTuner = (1<<25),

	/// <summary>
	/// Устройство поддеживает поллное чтение ТС пакетов
	/// </summary>
	FullTs = (1<<21), //!< TFP (полный поток транспортных пакетов)

	/// <summary>
	/// Если устройство может поддерживать больше одного процесса одновременно.
	/// Например устройства с более чем одним выходом DVR
	/// </summary>
	MultiDevice = (1<<20), //!< мульти-устройство	

	/// <summary>
	/// Устройство иньекции транспортного потока из сетевого источника
	/// </summary>
	Network = (1<<19), //!< потоковый источник

	/// <summary>
	/// Устройство строит маршрут сигнала (PLS,слой физических каналов)
	/// и устанавливает Stream ID
	/// </summary>
	PLS  = (1<<15), //!< PLS

	/// <summary>
	/// Низлежащий устройству Драйвер полностью можает контролировать входящий маршрут сигнала (MIS)
	/// и использовать идентификатор Stream ID
	/// </summary>
	MISControl = (1<<14), //!< управление MIS

	/// <summary>
	/// Driver may support RF scanning.
	/// </summary>
	RFScan = (1<<13), //!< скаинование RF в низлежащем драйвере

	/// <summary>
	/// Драйвер поддерживает сканирование частоты
	/// </summary>
	BlindScan = (1<<12), //!< слепое сканирование

	/// <summary>
	/// Устройство содержит CI интерфейс
	/// </summary>
	CI = (1<<11), //!< CI в устройстве

	/// <summary>
	/// Драйвер поддерживает управление напряжением LNB. (например a 11 В)
	/// </summary>
	LnbPowerControl = (1<<9), //!< управление питанием LNB

	/// <summary>
	/// Драйвер поддерживает диалог опций
	/// </summary>
	OptionsDlg = (1<<8), //!< диалог опций

	/// <summary>
	/// поставщик поддерживает удаленное управление
	/// </summary>
	RemoteControl = (1<<4), //!<  ему нравится пульт

	/// <summary>
	/// Multi-switch или DTV-S2 или другие типы нужные для DiSEqC
	/// </summary>
	DiseqCommands = (1<<2), //!< поддерживает DiSEqC

	/// <summary>
	/// для тех, кто с NIC карт
	/// </summary>
	MAC = (1<<26)
}

	/// <summary>
	/// информация Дисека
	/// </summary>
	public enum EDiseqTypes
	{
		/// <summary>
		/// Positioner is 16, apart from the switch types, and its value is exchanged as a number.
		/// </summary>
		DT_NONE		 = 0,
		DT_TONE_BUST = 1, 
		DT_10		 = 2,
		DT_22KHZ	 = 3, 
		DT_11		 = 4,
		DT_MutltiSwitch = 5,
		DT_Positioner   = 16
	}

	/// <summary>
	/// Перечеь возможных команд дл позиционеров
	/// </summary>
	public enum EDiseq12PositionerCmd
	{ //! перечень возможных команд дл позиционеров
		None = 0,
		GotoPosition = 1, 
		GotoAlias = 2,
		Stop = 4,
		StepEast = 5,
		StepWest = 6,
		SecondsEast = 7,
		SecondsWest = 8,
		SetEastLimit = 9,
		SetWestLimit = 10,
		ResetLimit = 11,
		/// <summary>
		/// Store is 3, placed last in the list but numbered between the others.
		/// </summary>
		Store = 3
	};

/// <summary>
/// c каким расширением записывать
/// </summary>
public enum ERecordFormat
{	
	/// <summary>
	/// TS
	/// </summary>
	RT_TS = 3,
	/// <summary>
	/// ASF
	/// </summary>
	RT_MPEG	    = 0,
	/// <summary>
	/// Format codes are the engine's numbers, not ordered values.
	/// </summary>
	RT_WMA		= 5,
	RT_WMV      = 4,
	RT_MPA		= 2
}
	//-- 21.11.06 -----------------------------------
	
	//- 18.07.10 ------------

	/// <summary>
	/// флаги, что следует делать с режимом 3D
	/// </summary>
	public enum E3DViewingMethod
	{
		/// <summary>
		/// обычное изображение
		/// false
		/// </summary>
		E3DVVM_Source				= 0x00,

		/// <summary>
		/// левое изображение
		/// true
		/// </summary>

		E3DVVM_LeftImageOnly		= 0x01,

		/// <summary>
		/// анаглиф
		/// </summary>
		E3DVVM_Anaglyph				= 0x02,

		/// <summary>
		/// Values 0 to 4 form one plain selector, not flags.
		/// </summary>
		E3DVVM_NVIDIA3DVision		= 0x03,
		E3DVVM_Interlace			= 0x04

	}

[Flags] 
public enum E3DParam
{
	/// <summary>
	/// есть ли что-нибудь
	/// </summary>
	Unknow							= (0),

	/// <summary>
	/// The low nibble is the glasses colour pair as a number (1 to 6), not separate bits; mask it
	/// with Anaglyph_Glasses_MASK.
	/// </summary>
	Anaglyph_Glasses_RedCyan		= (0x0001),
	Anaglyph_Glasses_CyanRed		= (0x0002),
	Anaglyph_Glasses_YellowBlue		= (0x0003),
	Anaglyph_Glasses_BlueYellow		= (0x0004),
	Anaglyph_Glasses_GreenMagenta	= (0x0005),
	Anaglyph_Glasses_MagentaGreen	= (0x0006),
	Anaglyph_Glasses_MASK			= (0x0F),

	/// <summary>
	/// The high nibble is the anaglyph type; combine it with a glasses value, for example 0x10 |
	/// 0x0001, and read it back with Anaglyph_Type_MASK.
	/// </summary>
	Anaglyph_Type_Color				= (0x00),
	Anaglyph_Type_Half				= (0x10),
	Anaglyph_Type_Optimized			= (0x20),
	Anaglyph_Type_Gray				= (0x30),
	Anaglyph_Type_True				= (0x40),
	Anaglyph_Type_MASK				= (0xF0)

}

	//-------------------

	/// <summary>
	/// состояние изменения канала
	/// </summary>
	public enum ESetChildChannelMode
	{
		/// <summary>
		/// нет активности, в данный момент ни чего не выполняется
		/// </summary>
		None		= -1,

		/// <summary>
		/// обычное воспроизведение
		/// </summary>
		Normal		= 0,

		/// <summary>
		/// только проверка подканала
		/// </summary>
		OnlyTestForChild = 1,

		/// <summary>
		/// Shares the numbers of ESetChannelMode, so keep both in step.
		/// </summary>
		Child = 2,

		/// <summary>
		/// фоновый режим, это когда можно просматривать одно, даже должны быть разные групп устройств, 
		/// а другой должен записывать одновременно
		/// </summary>
		BackgroundRecord = 3,

		AddBlankGraph = 5,

		Background2 = 6,

		/// <summary>
		/// данный URL отличается в 'разметке' от того, что был передан для основного канала
		/// совершенно неизвесно, что это такое, и какие представители/устройства/провайдеры это поддерживают
		/// в любом случае, считается, что этот подканал должен передать свой URL основному
		/// </summary>
		ApplyDynamicUrlValue = 7

	}

	/// <summary>
	/// тип ссылки подканала
	/// </summary>
	public enum ESubChannelUrlLinkType
	{
		/// <summary>
		/// Value 1 is unused.
		/// </summary>
		Unknow = 0,
		M3uChannelList = 2,
		OtherList = 3,
		Stream = 4
	}

	/// <summary>
	/// какой список каналов запрашивается
	/// </summary>
	public enum ESubListType
	{
		/// <summary>
		/// Selects the channel list returned through OnGetChannelList.
		/// </summary>
		All = 0,
		RadioAndTV = 1,
		Transponder = 2,
		CurrentChannelList = 3
	}

	/// <summary>
	/// варианты использования дополнительного видео потока
	/// </summary>
	public enum ETimeShiftMode
	{
		/// <summary>
		/// Zero turns time shift off.
		/// </summary>
		NoBuffer		= 0,

		/// <summary>
		/// только один канал
		/// </summary>
		OneChannel		= 1,

		/// <summary>
		/// все каналы
		/// </summary>
		AllChannels		= 2,

		/// <summary>
		/// все каналы, во всех устройствах
		/// </summary>
		NotStopDeviceAndTimeShift =3

	};

	/// <summary>
	/// формат буфера
	/// </summary>
	public enum ETimeShiftStorage 
	{
		/// <summary>
		/// в памяти
		/// </summary>
		Memory = 1,

		/// <summary>
		/// в файле на диске
		/// </summary>
		File = 2
	};

	/// <summary>
	/// Selects which displays show the picture.
	/// </summary>
	public enum EMultiDisplayMode
	{
		None		= 0,
		OnMain		= 1,
		OnBoth		= 2
	}
}
