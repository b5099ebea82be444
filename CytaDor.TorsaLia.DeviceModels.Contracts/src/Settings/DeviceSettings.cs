/*
 * Holds a device's settings as one nullable slot per named setting, grouped by value shape: whole
 * numbers in NumberSetting, switches in OnOffSetting, a chosen option string in StringListSetting
 * and free text in StringSetting. Each slot type also carries an IsLocked flag from
 * ILockableSetting. A null slot means the setting is absent. A present slot is an immutable
 * object, so changing a value means assigning a new instance. The class holds data only, with no
 * validation, defaults or cross-checks between slots. It is shaped for Newtonsoft.Json, with each
 * property name as its JSON key.
 */
using Newtonsoft.Json;

namespace CytaDor.TorsaLia.DeviceModels.Contracts.Settings;

/// <summary>
/// Null slots are skipped when writing. Under default serializer settings, an object with only
/// MuteCall set to new OnOffSetting(true) serializes as {"MuteCall":{"IsOn":true,"IsLocked":false}}
/// instead of carrying one null key per property. When reading, any key missing from the JSON
/// leaves its slot null, and unknown keys do not map to any slot.
/// </summary>
[JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
public class DeviceSettings
{
    /// <summary>
    /// Integer settings: NumberSetting stores any int with no minimum, maximum or step, so nothing
    /// here stops CameraPan or MicrophoneVolume from holding a value the device cannot use.
    /// </summary>
    public NumberSetting? CameraPan { get; set; }
    public NumberSetting? CameraTilt { get; set; }
    public NumberSetting? CameraWhiteBalance { get; set; }
    public NumberSetting? CameraZoom { get; set; }
    public NumberSetting? ImageBrightness { get; set; }
    public NumberSetting? ImageContrast { get; set; }
    public NumberSetting? ImageSaturation { get; set; }
    public NumberSetting? ImageSharpness { get; set; }
    public NumberSetting? IntelligentMeetingSpaceDepth { get; set; }
    public NumberSetting? IntelligentMeetingSpaceWidth { get; set; }
    public NumberSetting? IntelligentZoomLatency { get; set; }
    public NumberSetting? MicrophoneVolume { get; set; }
    /// <summary>
    /// StandbyInterval is a bare int with no unit attached; the class records only the number.
    /// </summary>
    public NumberSetting? StandbyInterval { get; set; }

    /// <summary>
    /// Switch settings. Reading an entry such as {"isOn":true} yields IsOn true and IsLocked false,
    /// because OnOffSetting turns a null lock flag into false. An entry with no isOn at all reads
    /// as IsOn false, the bool default, so a missing field cannot be told apart from an explicit
    /// off.
    /// </summary>
    public OnOffSetting? AcceptRejectByVoice { get; set; }
    public OnOffSetting? ANCHearThroughMixMode { get; set; }
    public OnOffSetting? AnswerCallByRotatingBoomArm { get; set; }
    public OnOffSetting? AnswerCallWhenUndockingTheHeadset { get; set; }
    public OnOffSetting? AutoAnswerCall { get; set; }
    public OnOffSetting? AutoAnswerCallByGesture { get; set; }
    public OnOffSetting? AutomaticUISwap { get; set; }
    public OnOffSetting? AutomaticWhiteBalance { get; set; }
    public OnOffSetting? AutoPauseResumeMusic { get; set; }
    public OnOffSetting? AutoRejectCall { get; set; }
    public OnOffSetting? AuxOut { get; set; }
    public OnOffSetting? BluetoothEnabled { get; set; }
    public OnOffSetting? ButtonSounds { get; set; }
    public OnOffSetting? BusylightEnabled { get; set; }
    public OnOffSetting? BusyStateForced { get; set; }
    public OnOffSetting? CallControlWithSoftphone { get; set; }
    public OnOffSetting? CallMerging { get; set; }
    public OnOffSetting? CallRecording { get; set; }
    public OnOffSetting? ControllerBusylight { get; set; }
    public OnOffSetting? DedicatedCall { get; set; }
    public OnOffSetting? DeskphoneConnection { get; set; }
    public OnOffSetting? EarcupMicrophone { get; set; }
    public OnOffSetting? EasyPairing { get; set; }
    public OnOffSetting? FwuLock { get; set; }
    public OnOffSetting? HeadDetection { get; set; }
    public OnOffSetting? HeadsetBusylight { get; set; }
    public OnOffSetting? HeadsetConferencing { get; set; }
    public OnOffSetting? HeadtrackingCommunication { get; set; }
    public OnOffSetting? HeadtrackingMusic { get; set; }
    public OnOffSetting? HearThrough { get; set; }
    public OnOffSetting? HearThroughMixMode { get; set; }
    public OnOffSetting? IncomingCallId { get; set; }
    public OnOffSetting? IntelligentMeetingSpaceEnabled { get; set; }
    public OnOffSetting? MicrophoneEnable { get; set; }
    public OnOffSetting? MobileDeviceConnection { get; set; }
    /// <summary>
    /// MobileDeviceConnection and MobileDeviceConnection2 are separate slots with separate keys;
    /// setting one leaves the other null or unchanged.
    /// </summary>
    public OnOffSetting? MobileDeviceConnection2 { get; set; }
    public OnOffSetting? MotionSensorEcoMode { get; set; }
    public OnOffSetting? MotionSensorPowerNap { get; set; }
    public OnOffSetting? MsTeamsFeature { get; set; }
    public OnOffSetting? MuteCall { get; set; }
    public OnOffSetting? NarrowbandFilter { get; set; }
    public OnOffSetting? NoiseSuppression { get; set; }
    public OnOffSetting? OpenDPLWhenUndockingTheHeadsetDeskphone { get; set; }
    public OnOffSetting? OpenSLWhenUndockingTheHeadsetSoftphone { get; set; }
    public OnOffSetting? OptimizeAudioForMusic { get; set; }
    public OnOffSetting? PairingWithoutDocking { get; set; }
    public OnOffSetting? PanacastReachSpeakerEnabled { get; set; }
    public OnOffSetting? PeopleCount { get; set; }
    public OnOffSetting? PeopleCountLed { get; set; }
    public OnOffSetting? PrioritizeComputerAudio { get; set; }
    public OnOffSetting? ReversedStereoChannels { get; set; }
    public OnOffSetting? RingtoneInHeadset { get; set; }
    public OnOffSetting? RingtoneInHeadsetDeskphone { get; set; }
    public OnOffSetting? RingtoneInHeadsetSoftphone { get; set; }
    public OnOffSetting? RingtoneInHeadsetUSBDesk { get; set; }
    public OnOffSetting? RoomBoundariesEnabled { get; set; }
    public OnOffSetting? RoomCapacityNotification { get; set; }
    public OnOffSetting? SharedUse { get; set; }
    public OnOffSetting? Sidetone { get; set; }
    public OnOffSetting? SmartRinger { get; set; }
    public OnOffSetting? SmartRingerInBase { get; set; }
    public OnOffSetting? SoftphoneConnection { get; set; }
    public OnOffSetting? SpatialAudioCommunication { get; set; }
    public OnOffSetting? SpatialAudioMusic { get; set; }
    public OnOffSetting? StandbyMode { get; set; }
    public OnOffSetting? TemporaryBYODEnabled { get; set; }
    /// <summary>
    /// Time24HourFormat is a switch while TimeHourFormat below is a string choice; both may be
    /// present together, and nothing here keeps them consistent.
    /// </summary>
    public OnOffSetting? Time24HourFormat { get; set; }
    public OnOffSetting? UsbDeskphoneConnection { get; set; }
    public OnOffSetting? VividHDR { get; set; }
    public OnOffSetting? WindNoiseReduction { get; set; }

    /// <summary>
    /// String-choice settings: StringListSetting stores only the Selected option, not the allowed
    /// options, so nothing here checks that a value such as ANCLevel's is one the device offers.
    /// Names that overlap with switches above, such as ANCHearThrough versus ANCHearThroughMixMode
    /// or HearThroughLevel versus HearThrough, are distinct keys with different JSON shapes.
    /// </summary>
    public StringListSetting? ANCHearThrough { get; set; }
    public StringListSetting? ANCLevel { get; set; }
    public StringListSetting? ANCSoundModeLoop { get; set; }
    public StringListSetting? ANCAmbienceMode { get; set; }
    public StringListSetting? AudioAnnouncements { get; set; }
    public StringListSetting? AudioBandwidth { get; set; }
    public StringListSetting? AudioProtection { get; set; }
    public StringListSetting? AutomaticZoomMode { get; set; }
    public StringListSetting? AutomaticZoomSpeed { get; set; }
    public StringListSetting? AutoSleep { get; set; }
    public StringListSetting? BackgroundEffects { get; set; }
    /// <summary>
    /// Ringtone and ringtone volume are separate slots for each of Deskphone, Mobile, Softphone and
    /// USBDesk, so setting BaseRingtoneMobile leaves BaseRingtoneVolumeMobile as it was.
    /// </summary>
    public StringListSetting? BaseRingtoneDeskphone { get; set; }
    public StringListSetting? BaseRingtoneMobile { get; set; }
    public StringListSetting? BaseRingtoneSoftphone { get; set; }
    public StringListSetting? BaseRingtoneUSBDesk { get; set; }
    public StringListSetting? BaseRingtoneVolumeDeskphone { get; set; }
    public StringListSetting? BaseRingtoneVolumeMobile { get; set; }
    public StringListSetting? BaseRingtoneVolumeSoftphone { get; set; }
    public StringListSetting? BaseRingtoneVolumeUSBDesk { get; set; }
    public StringListSetting? BluetoothLowEnergy { get; set; }
    public StringListSetting? BoomArmGuidance { get; set; }
    public StringListSetting? BoomArmMute { get; set; }
    public StringListSetting? ButtonFeedbackVolume { get; set; }
    public StringListSetting? CallBeginTone { get; set; }
    public StringListSetting? CallButton { get; set; }
    /// <summary>
    /// The eighteen button-action slots form a grid by name: three contexts (CallIncoming, Music,
    /// OngoingCall), two sides (Left, Right) and three tap counts (Tap, DoubleTap, TripleTap),
    /// giving 3 × 2 × 3 = 18, each an independent string choice.
    /// </summary>
    public StringListSetting? CallIncomingContextLeftButtonTapAction { get; set; }
    public StringListSetting? CallIncomingContextLeftButtonDoubleTapAction { get; set; }
    public StringListSetting? CallIncomingContextLeftButtonTripleTapAction { get; set; }
    public StringListSetting? CallIncomingContextRightButtonTapAction { get; set; }
    public StringListSetting? CallIncomingContextRightButtonDoubleTapAction { get; set; }
    public StringListSetting? CallIncomingContextRightButtonTripleTapAction { get; set; }
    public StringListSetting? CallPriority { get; set; }
    public StringListSetting? CameraStreamingStatus { get; set; }
    public StringListSetting? ComfortNoise { get; set; }
    public StringListSetting? ComputerAudio { get; set; }
    public StringListSetting? ControllerRingtoneSoftphone { get; set; }
    public StringListSetting? ControllerRingtoneVolumeSoftphone { get; set; }
    public StringListSetting? DECTEnvironment { get; set; }
    public StringListSetting? DefaultPhoneForOutgoingCalls { get; set; }
    public StringListSetting? DialToneSwitch { get; set; }
    public StringListSetting? DynamicComposition { get; set; }
    public StringListSetting? ElectronicHookLifter { get; set; }
    public StringListSetting? EndingConferenceCalls { get; set; }
    public StringListSetting? FieldOfView { get; set; }
    public StringListSetting? FourDotsIconButton { get; set; }
    public StringListSetting? StatusIconButton { get; set; }
    public StringListSetting? HearThroughLevel { get; set; }
    public StringListSetting? HookIconButton { get; set; }
    public StringListSetting? IdleScreen { get; set; }
    public StringListSetting? IntelliToneLevel { get; set; }
    public StringListSetting? LineFrequency { get; set; }
    public StringListSetting? MicrophoneVolumeDeskphone { get; set; }
    public StringListSetting? MusicContextLeftButtonTapAction { get; set; }
    public StringListSetting? MusicContextLeftButtonDoubleTapAction { get; set; }
    public StringListSetting? MusicContextLeftButtonTripleTapAction { get; set; }
    public StringListSetting? MusicContextRightButtonTapAction { get; set; }
    public StringListSetting? MusicContextRightButtonDoubleTapAction { get; set; }
    public StringListSetting? MusicContextRightButtonTripleTapAction { get; set; }
    public StringListSetting? MuteIconButton { get; set; }
    public StringListSetting? MuteReminder { get; set; }
    public StringListSetting? NetworkInformationEthernetIpAddressMode { get; set; }
    public StringListSetting? OngoingCallContextLeftButtonTapAction { get; set; }
    public StringListSetting? OngoingCallContextLeftButtonDoubleTapAction { get; set; }
    public StringListSetting? OngoingCallContextLeftButtonTripleTapAction { get; set; }
    public StringListSetting? OngoingCallContextRightButtonTapAction { get; set; }
    public StringListSetting? OngoingCallContextRightButtonDoubleTapAction { get; set; }
    public StringListSetting? OngoingCallContextRightButtonTripleTapAction { get; set; }
    public StringListSetting? PlaybackDeviceType { get; set; }
    public StringListSetting? PowerNapBase { get; set; }
    public StringListSetting? PowerNapHeadset { get; set; }
    public StringListSetting? PreferredConnectionMode { get; set; }
    /// <summary>
    /// RoomCapacityLimit is a string choice rather than a NumberSetting, so a limit is carried as
    /// text such as "10" and reads back as a string, not an int.
    /// </summary>
    public StringListSetting? RoomCapacityLimit { get; set; }
    public StringListSetting? RoomCapacityNotificationStyle { get; set; }
    public StringListSetting? SafetyCapacityNotification { get; set; }
    public StringListSetting? ScreenAutoDim { get; set; }
    public StringListSetting? ScreenBrightness { get; set; }
    public StringListSetting? ScreenLanguage { get; set; }
    /// <summary>
    /// SettingsRevertToDefault is stored as a selected string like any other choice; holding it
    /// here does not itself reset the other slots.
    /// </summary>
    public StringListSetting? SettingsRevertToDefault { get; set; }
    public StringListSetting? SharedDeviceMode { get; set; }
    public StringListSetting? SidetoneLevel { get; set; }
    public StringListSetting? SimultaneousRing { get; set; }
    public StringListSetting? SoundMode { get; set; }
    public StringListSetting? SystemLanguage { get; set; }
    public StringListSetting? ThreeDotsIconButton { get; set; }
    public StringListSetting? TimeHourFormat { get; set; }
    public StringListSetting? VaasProvider { get; set; }
    public StringListSetting? Vibration { get; set; }
    /// <summary>
    /// Under default serializer settings, property names are the JSON keys, so VideoStiching and
    /// every other name must match the keys in stored or exchanged JSON exactly. Renaming a
    /// property turns the old key into an ignored one and leaves the slot null on read.
    /// </summary>
    public StringListSetting? VideoStiching { get; set; }
    public StringListSetting? VideoTransitionStyle { get; set; }
    public StringListSetting? VoiceAnnouncementsLanguage { get; set; }
    public StringListSetting? VoiceIndicator { get; set; }
    public StringListSetting? WhiteboardSharingMode { get; set; }
    public StringListSetting? WiredUSBAudio { get; set; }
    public StringListSetting? WirelessSignalRange { get; set; }

    /// <summary>
    /// Free-text settings: StringSetting keeps whatever string it is given, including an empty one,
    /// with no length or format limit.
    /// </summary>
    public StringSetting? BaseName { get; set; }
    public StringSetting? BluetoothHeadsetName { get; set; }
    public StringSetting? ControllerName { get; set; }
    public StringSetting? DeviceName { get; set; }
    public StringSetting? HeadsetName { get; set; }
    public StringSetting? IdleScreenText { get; set; }
    /// <summary>
    /// Network address slots hold plain text with no address parsing, while the Ethernet address
    /// mode above is a separate string choice that nothing here keeps in step with these values.
    /// </summary>
    public StringSetting? NetworkInformationEthernetIpAddress { get; set; }
    public StringSetting? NetworkInformationEthernetMacAddress { get; set; }
    public StringSetting? NetworkInformationWiFiIpAddress { get; set; }
    public StringSetting? NetworkInformationWiFiMacAddress { get; set; }
    public StringSetting? NetworkInformationWiFiSSID { get; set; }
    public StringSetting? NtpServer { get; set; }
    public StringSetting? RoomName { get; set; }
    public StringSetting? SpeedDialSetting { get; set; }
    public StringSetting? SpeedDialSetting2 { get; set; }
    public StringSetting? VaasProviderVersion { get; set; }
    /// <summary>
    /// WorkHoursStart and WorkHoursEnd are independent text; nothing here parses them as times or
    /// checks that the start comes before the end.
    /// </summary>
    public StringSetting? WorkHoursEnd { get; set; }
    public StringSetting? WorkHoursStart { get; set; }
}
