/*
 * Defines status, result and option codes for Android, iOS, Google Play, Game Center and ad
 * plugins. Most members pin explicit integers, so casting an int selects the member with that
 * number regardless of declaration order. An int that matches no member still casts, but it has no
 * name.
 */
using UnityEngine;

public enum AN_LicenseRequestResult {
	RESULT_LICENSED = 0,
	RESULT_RETRY = 1,
	RESULT_NOT_LICENSED = 2,
	ERROR_CHECK_IN_PROGRESS = 3,
	ERROR_INVALID_PACKAGE_NAME = 4,
	ERROR_INVALID_PUBLIC_KEY = 5,
	ERROR_MISSING_PERMISSION = 6,
	ERROR_NON_MATCHING_UID = 7,
	ERROR_NOT_MARKET_MANAGED = 8,
	ERROR_UNKNOWN = 9
}


/// <summary>
/// The values skip 8 through 13 and then jump to 2000. Casting a number from one of those gaps
/// gives an unnamed value, which ToString prints as a plain number.
/// </summary>
public enum GP_AppStateStatusCodes {
     STATUS_OK = 0,
     STATUS_INTERNAL_ERROR = 1,
     STATUS_CLIENT_RECONNECT_REQUIRED = 2,
     STATUS_NETWORK_ERROR_STALE_DATA = 3,
     STATUS_NETWORK_ERROR_NO_DATA = 4,
     STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
     STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
     STATUS_DEVELOPER_ERROR = 7,
     STATUS_INTERRUPTED = 14,
     STATUS_TIMEOUT = 15,

     STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
     STATUS_WRITE_SIZE_EXCEEDED = 2001,
     STATUS_STATE_KEY_NOT_FOUND = 2002,
     STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

public enum AN_CameraCaptureType {
	Thumbnail = 0,
	FullSizePhoto = 1
}



public enum GooglePurchaseState {
	PURCHASED  = 0,
    CANCELED   = 1,
    REFUNDED   = 2
}


public enum AndroidDialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5
}



/// <summary>
/// Unlike AndroidDialogResult there is no CLOSED member, so a 5 cast from that enum has no name
/// here.
/// </summary>
public enum IOSDialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4
}

public enum IOSGalleryLoadImageFormat {
	PNG,
	JPEG
}

/// <summary>
/// The values start at 1, so default(IOSDateTimePickerMode) is 0, which names no member.
/// </summary>
public enum IOSDateTimePickerMode {
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4
}

public enum InAppPurchaseState {
	Purchased = 0,
	Failed = 1,
	Deferred = 2,
	Restored = 3
}

public enum GameCenterDataSendType {
	RELIABLE = 0,
	UNRELIABLE = 1
}

public enum GoogleGender {
	Unknown = 0,
	Male = 1,
	Female = 2
}

/// <summary>
/// The values start at 1, so an unset field holds 0, which matches no banner size.
/// </summary>
public enum GADBannerSize {
    BANNER = 1,
    SMART_BANNER = 2,
    FULL_BANNER = 3,
    LEADERBOARD = 4,
    MEDIUM_RECTANGLE = 5
}
/// <summary>
/// Success is -1 and cancel is 0, so a nonzero or positive check does not mean success.
/// </summary>
public enum AdroidActivityResultCodes{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
}


/// <summary>
/// Here GLOBAL is 1 and FRIENDS is 0, the reverse of GPCollectionType, so a cast between the two
/// enums swaps them.
/// </summary>
public enum GCCollectionType {
	GLOBAL = 1,
	FRIENDS = 0
}


/// <summary>
/// The members are declared from highest to lowest, and TODAY is 0, the default. GPBoardTimeSpan
/// uses the same numbers, so a cast between the two keeps the meaning.
/// </summary>
public enum GCBoardTimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}


public enum GPCollectionType {
	GLOBAL = 0, 
	FRIENDS = 1
}


public enum GPBoardTimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}


public enum GPConnectionState {
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}


/// <summary>
/// Shares -1, 0 and 1 with AdroidActivityResultCodes, and the game-specific codes start at 10001.
/// </summary>
public enum GP_GamesActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}


public enum GPAchievementType {
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}

public enum GPAchievementState {
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}


public enum GP_RTM_PackageType {
	RELIABLE = 0,
	UNRELIABLE = 1
}


public enum GP_RTM_ParticipantStatus {
	STATUS_NOT_INVITED_YET = 0,
	STATUS_INVITED = 1,
	STATUS_JOINED = 2,
	STATUS_DECLINED = 3,
	STATUS_LEFT = 4,
	STATUS_FINISHED = 5,
	STATUS_UNRESPONSIVE = 6
}

/// <summary>
/// ROOM_VARIANT_DEFAULT is -1, below every real status, while the default value 0 is
/// ROOM_STATUS_INVITING.
/// </summary>
public enum GP_RTM_RoomStatus {
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
}

public enum GPLogLevel {
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3
}


public enum GP_TBM_MatchesSortOrder {
	SORT_ORDER_MOST_RECENT_FIRST = 0,
	SORT_ORDER_SOCIAL_AGGREGATION = 1
}

public enum GP_TBM_MatchTurnStatus {
	MATCH_TURN_STATUS_INVITED = 0,
	MATCH_TURN_STATUS_MY_TURN = 1,
	MATCH_TURN_STATUS_THEIR_TURN = 2,
	MATCH_TURN_STATUS_COMPLETE = 3
}


public enum GP_TBM_MatchStatus {
	MATCH_STATUS_AUTO_MATCHING = 0,
	MATCH_STATUS_ACTIVE = 1,
	MATCH_STATUS_COMPLETE = 2,
	MATCH_STATUS_EXPIRED = 3,
	MATCH_STATUS_CANCELED = 4
}


public enum GP_InvitationType {
	INVITATION_TYPE_REAL_TIME = 0,
	INVITATION_TYPE_TURN_BASED = 1
}


public enum GP_QuestSortOrder {
	SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
	SORT_ORDER_ENDING_SOON_FIRST = 1
}

/// <summary>
/// The values start at 1, so 0 names no quest state.
/// </summary>
public enum GP_QuestState {
	STATE_UPCOMING = 1,
	STATE_OPEN = 2,
	STATE_ACCEPTED = 3,
	STATE_COMPLETED = 4,
	STATE_EXPIRED = 5,
	STATE_FAILED = 6
}

public enum GP_RTM_MessageType {
	Reliable = 0,
	Unreliable = 1
}

/// <summary>
/// The values start at 1, so 0 names neither a gift nor a wish.
/// </summary>
public enum GPGameRequestType {
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2
}

public enum AN_PlusBtnSize {
	SIZE_SMALL = 0,
	SIZE_MEDIUM = 1,
	SIZE_TALL = 2,
	SIZE_STANDARD = 3
}

public enum GADInAppResolution {
	RESOLUTION_SUCCESS = 0,
    RESOLUTION_FAILURE = 1,
    RESOLUTION_INVALID_PRODUCT = 2,
    RESOLUTION_CANCELLED = 3
}

public enum InstagramPostResult {
	RESULT_OK = 0,
	NO_APPLICATION_INSTALLED = 1,
	USER_CANCELLED = 2,
	SYSTEM_VERSION_ERROR = 3,
	INTERNAL_EXCEPTION = 4
}
