using System.Collections.Generic;
using Lantaro.MyChild;

/// <summary>
/// Lookup tables that turn game-side names into Live2D asset and parameter names. Each table is
/// built with a collection initializer, so a repeated key throws when the class is first used.
/// </summary>
public static class Live2DDictionaryMapping {
	/// <summary>
	/// Maps each Mood to an expression file name, including the extension. Several moods can share
	/// one file; a Mood with no entry is not found here.
	/// </summary>
	public static Dictionary<Mood, string> Live2DMoodToFileDictionary = new Dictionary<Mood, string>() {
		{Mood.Blank, "F00.exp.json"},
		{Mood.Sad, "F01.exp.json"},
		{Mood.Happy, "F02.exp.json"},
		{Mood.Unhappy, "F03.exp.json"},
		{Mood.Angry, "F04.exp.json"},
		{Mood.Drowsy, "F05.exp.json"},
		{Mood.Excited, "F06.exp.json"},
		{Mood.Sleeping, "F07.exp.json"},
		{Mood.Pouty, "F08.exp.json"},
		{Mood.Grumpy, "F09.exp.json"},
		{Mood.Filthy, "F10.exp.json"},
		{Mood.MouthOpen, "F11.exp.json"},
		{Mood.ExtremeSad, "F12.exp.json"},
		{Mood.ExtremeAngry, "F13.exp.json"},
		{Mood.ExtremeHappy, "F14.exp.json"},
		{Mood.ExtremeAnxious, "F15.exp.json"},
		{Mood.ExtremeTired, "F16.exp.json"},
		{Mood.ExtremeShame, "F17.exp.json"},
		{Mood.MidSad, "F18.exp.json"},
		{Mood.MidAngry, "F19.exp.json"},
		{Mood.MidHappy, "F20.exp.json"},
		{Mood.MidAnxious, "F21.exp.json"},
		{Mood.MidTired, "F22.exp.json"},
		{Mood.MidShame, "F23.exp.json"},
		{Mood.LowSad, "F24.exp.json"},
		{Mood.LowAngry, "F25.exp.json"},
		{Mood.LowHappy, "F26.exp.json"},
		{Mood.LowAnxious, "F27.exp.json"},
		{Mood.LowTired, "F28.exp.json"},
		{Mood.LowShame, "F29.exp.json"},
		{Mood.ExtremeTraumatized, "F30.exp.json"},
		{Mood.MidTraumatized, "F31.exp.json"},
		{Mood.LowTraumatized, "F32.exp.json"},
		{Mood.TiredButHappy, "F33.exp.json"},
		{Mood.TiredButAngry, "F34.exp.json"},
		{Mood.PostAbuse, "F35.exp.json"},
		
		// Aliases...
		{Mood.Anxious, "F21.exp.json"},
	};

	/// <summary>
	/// Maps older motion names to current ones. "Removed" marks a name with no current motion. Some
	/// values, such as Ruffle, Ew and Tickle, are also keys, so a second lookup on a result can
	/// give a different name. For example, Ruffle_short becomes Ruffle, and Ruffle then becomes
	/// Removed.
	/// </summary>
	static Dictionary<string, string> nameReplacements = new Dictionary<string, string>() {
		{"NiceThoughts", "Smile"},
		{"Bored1", "Rolling eyes"},
		{"Bored2", "Removed"},
		{"Bored3", "Bored"},
		{"Tickle", "Removed"},
		{"Tickle2", "Tickle"},
		{"Tickle2_short", "Removed"},
		{"Smile1", "Smile_relaxed"},
		{"Smile2", "Smile_closed_eyes"},
		{"Shake_head", "Shake_head_slow"},
		{"Shake_head2", "Shake_head_fast"},
		{"Secretive", "Secretive_happy"},
		{"Secretive2", "Secretive_sad"},
		{"Ruffle_short", "Ruffle"},
		{"Ruffle", "Removed"},
		{"Ruffle_intro", "Removed"},
		{"Ruffle_loop", "Removed"},
		{"Ruffle_end", "Removed"},
		{"Nod2", "Nod_excited"},
		{"Nod2_up", "Nod_excited_up"},
		{"Nod3", "Nod_strict"},
		{"Nod3_up", "Nod_strict_up"},
		{"KindOfUnderstands", "Kind_of_understands"},
		{"Ew2", "Ew"},
		{"Ew", "Removed"},
		{"Curious", "Curious_slow"},
		{"Curious2", "Curious_fast"},
		{"Crying1", "Cry_tearing_up"},
		{"Crying1_end", "Removed"},
		{"Crying1_loop", "Removed"},
		{"Crying1_start", "Removed"},
		{"Crying2", "Cry_tears_rolling"},
		{"Crying3", "Cry_sobbing"},
		{"Crying3_end", "Removed"},
		{"Crying3_loop", "Removed"},
		{"Crying3_start", "Removed"},
		{"Clean_close", "Clean_closed_eyes"},
		{"Close_chew2", "Close_chew_cut"},
		{"Frustrated", "Frustrated"}
	};

	/// <summary>
	/// Maps display labels, with spaces and mixed case, to expression file stems without the
	/// ".exp.json" extension. These stems match the file names in the Mood table: "Tired" here and
	/// Mood.Drowsy both give F05. Labels are case sensitive, so "Extreme Traumatized" and "Extreme
	/// sad" differ in capitalisation.
	/// </summary>
	public static Dictionary<string, string> Live2DMoodDictionary = new Dictionary<string, string>() {
		{"Blank", "F00" }, 
		{"Sad", "F01" }, 
		{"Happy", "F02" }, 
		{"Unhappy", "F03" }, 
		{"Angry", "F04" }, 
		{"Tired", "F05" }, 
		{"Excited", "F06" }, 
		{"Sleeping", "F07" }, 
		{"Pouty", "F08" }, 
		{"Grumpy", "F09" }, 
		{"Filthy", "F10" }, 
		{"Mouth open", "F11" }, 
		{"Extreme sad", "F12" }, 
		{"Extreme angry", "F13" }, 
		{"Extreme happy", "F14" }, 
		{"Extreme anxious", "F15" }, 
		{"Extreme tired", "F16" }, 
		{"Extreme shame", "F17" }, 
		{"Mid sad", "F18" }, 
		{"Mid angry", "F19" }, 
		{"Mid happy", "F20" }, 
		{"Mid anxious", "F21" }, 
		{"Mid tired", "F22" }, 
		{"Mid shame", "F23" }, 
		{"Low sad", "F24" }, 
		{"Low angry", "F25" }, 
		{"Low happy", "F26" }, 
		{"Low anxious", "F27" }, 
		{"Low tired", "F28" }, 
		{"Low shame", "F29" }, 
		{"Extreme Traumatized", "F30" }, 
		{"Mid Traumatized", "F31" }, 
		{"Low Traumatized", "F32" }, 
		{"Tired but happy", "F33" }, 
		{"Tired but angry", "F34" }, 
		{"Post Abuse", "F35" }
	};

	/// <summary>
	/// Maps motion labels to motion identifiers. Each value is the label in upper case, with spaces
	/// turned into underscores; "LookingDownRight" also gains underscores, giving
	/// LOOKING_DOWN_RIGHT. Keys here are the current names that the replacement table points to,
	/// such as Shake_head_slow and Cry_sobbing.
	/// </summary>
	public static Dictionary<string, string> Live2DMotionDictionary = new Dictionary<string, string>() {
		{"Angry", "ANGRY" }, 
		{"Annoyed", "ANNOYED" }, 
		{"Bored", "BORED" }, 
		{"Catch", "CATCH" }, 
		{"Claus", "CLAUS" }, 
		{"Clean", "CLEAN" }, 
		{"Clean_closed_eyes", "CLEAN_CLOSED_EYES" }, 
		{"Close_chew", "CLOSE_CHEW" }, 
		{"Close_chew_cut", "CLOSE_CHEW_CUT" }, 
		{"Close_mouth", "CLOSE_MOUTH" }, 
		{"Cold", "COLD" }, 
		{"Concerned", "CONCERNED" }, 
		{"Confused", "CONFUSED" }, 
		{"Cough", "COUGH" }, 
		{"Cry_sobbing", "CRY_SOBBING" }, 
		{"Cry_tearing_up", "CRY_TEARING_UP" }, 
		{"Cry_tears_rolling", "CRY_TEARS_ROLLING" }, 
		{"Curious_fast", "CURIOUS_FAST" }, 
		{"Curious_slow", "CURIOUS_SLOW" }, 
		{"Disappointed", "DISAPPOINTED" }, 
		{"Drawing", "DRAWING" }, 
		{"Drawing_fast", "DRAWING_FAST" }, 
		{"Drawing_medium", "DRAWING_MEDIUM" }, 
		{"Drawing_slow", "DRAWING_SLOW" }, 
		{"Dread", "DREAD" }, 
		{"Eating", "EATING" }, 
		{"Ew", "EW" }, 
		{"Excited", "EXCITED" }, 
		{"Fear1", "FEAR1" }, 
		{"Fear2", "FEAR2" }, 
		{"Fear3", "FEAR3" }, 
		{"Fear_inner", "FEAR_INNER" }, 
		{"Frustrated", "FRUSTRATED" }, 
		{"Giggle", "GIGGLE" }, 
		{"Groan", "GROAN" }, 
		{"Guilty", "GUILTY" }, 
		{"Happy", "HAPPY" }, 
		{"Hardened", "HARDENED" }, 
		{"Hopeful", "HOPEFUL" }, 
		{"Hurt", "HURT" }, 
		{"Idle", "IDLE" }, 
		{"Impatient", "IMPATIENT" }, 
		{"Kind_of_understands", "KIND_OF_UNDERSTANDS" }, 
		{"Laughing", "LAUGHING" }, 
		{"Light_thinking", "LIGHT_THINKING" }, 
		{"LookingDownRight", "LOOKING_DOWN_RIGHT" }, 
		{"Looking_left", "LOOKING_LEFT" }, 
		{"Looking_up_left", "LOOKING_UP_LEFT" }, 
		{"Nervous", "NERVOUS" }, 
		{"Nod_up", "NOD_UP" }, 
		{"Nod", "NOD" }, 
		{"Nod_excited", "NOD_EXCITED" }, 
		{"Nod_excited_up", "NOD_EXCITED_UP" }, 
		{"Nod_strict", "NOD_STRICT" }, 
		{"Nod_strict_up", "NOD_STRICT_UP" }, 
		{"Open_mouth", "OPEN_MOUTH" }, 
		{"Proud", "PROUD" }, 
		{"Ranting", "RANTING" }, 
		{"Relief", "RELIEF" }, 
		{"Rolling_eyes", "ROLLING_EYES" }, 
		{"Ruffle", "RUFFLE" }, 
		{"Sadface", "SADFACE" }, 
		{"Searching", "SEARCHING" }, 
		{"Secretive_happy", "SECRETIVE_HAPPY" }, 
		{"Secretive_sad", "SECRETIVE_SAD" }, 
		{"Shake_head_fast", "SHAKE_HEAD_FAST" }, 
		{"Shake_head_slow", "SHAKE_HEAD_SLOW" }, 
		{"Shame", "SHAME" }, 
		{"Shrug", "SHRUG" }, 
		{"Silly", "SILLY" }, 
		{"Smile_closed_eyes", "SMILE_CLOSED_EYES" }, 
		{"Smile_relaxed", "SMILE_RELAXED" }, 
		{"Stomach pains", "STOMACH_PAINS" }, 
		{"Stomp", "STOMP" }, 
		{"Surprised", "SURPRISED" }, 
		{"Thinking", "THINKING" }, 
		{"Tickle", "TICKLE" }, 
		{"Tilt_head", "TILT_HEAD" }, 
		{"Worry", "WORRY" }, 
		{"Yawn", "YAWN" }
	};
	/// <summary>
	/// Maps the labels chosen in the inspector to model parameter IDs. Live2DParamProgress skips
	/// any label missing from this table, so a misspelled or removed key makes that parameter stop
	/// moving without an error. Keys are case and space sensitive; for example "Mouth Open" maps to
	/// PARAM_MOUTH_OPEN_Y. Some labels differ from their IDs, such as "Body rotation Y" giving
	/// PARAM_BODY_ANGLE_Y and "Coat Show" giving PARAM_COAT.
	/// </summary>
	public static Dictionary<string, string> Live2DParameterDictionary = new Dictionary<string, string>(){
		{"Angle X", "PARAM_ANGLE_X" },		// Head X (horizontal) rotation
		{"Angle Y", "PARAM_ANGLE_Y" },		// Head Y (vertical) rotation
		{"Angle Z", "PARAM_ANGLE_Z" },		// Head roll (rotation around camera direction)
		{"Arm Lifted", "PARAM_ARM_LIFTED" },		// Whether the arms are lifted
		{"Arms Flat Hide", "PARAM_ARMS_FLAT_HIDE" },		// Hide straight arms
		{"Arms Folded Hide", "PARAM_ARMS_FOLDED_HIDE" },		// Hide folded arms
		{"Backpack Broken", "PARAM_BACKPACK_BROKEN" },		// Backpack is broken/split
		{"Backpack", "PARAM_BACKPACK" },		// Backpack visibility
		{"Bath_body_Show", "PARAM_BATH_BODY_SHOW" },
		{"Body rotation Y", "PARAM_BODY_ANGLE_Y" },		// Body Y (vertical) rotation
		{"Body X", "PARAM_BODY_ANGLE_X" },		// Body X rotation
		{"Body Z", "PARAM_BODY_ANGLE_Z" },		// Body roll rotation
		{"Breath", "PARAM_BREATH" },		// Breathing motion
		{"BrowL Angle", "PARAM_BROW_L_ANGLE" },		// Left eyebrow angle
		{"BrowL Deform", "PARAM_BROW_L_FORM" },		// Left eyebrow deformation/shape
		{"BrowL Frown", "PARAM_BROW_L_FROWN" },		// Left eyebrow frown intensity
		{"BrowL X", "PARAM_BROW_L_X" },		// Left eyebrow horizontal offset
		{"BrowL Y", "PARAM_BROW_L_Y" },		// Left eyebrow vertical offset
		{"BrowR Angle", "PARAM_BROW_R_ANGLE" },		// Right eyebrow angle
		{"BrowR Deform", "PARAM_BROW_R_FORM" },		// Right eyebrow deformation
		{"BrowR Frown", "PARAM_BROW_R_FROWN" },		// Right eyebrow frown intensity
		{"BrowR X", "PARAM_BROW_R_X" },		// Right eyebrow horizontal offset
		{"BrowR Y", "PARAM_BROW_R_Y" },		// Right eyebrow vertical offset
		{"Bruise Eye", "PARAM_BRUISE_EYE" },		// Bruise around eye
		{"Bruise Right", "PARAM_BRUISE_RIGHT" },		// Bruise on right side
		{"Cheek", "PARAM_CHEEK" },		// Cheek expression
		{"Coat Show", "PARAM_COAT" },		// Coat visibility
		{"Cold Eyes", "PARAM_COLD_EYES" },
		{"Cut Right", "PARAM_CUT_RIGHT" },		// Cut on right side
		{"Cut Top", "PARAM_CUT_TOP" },		// Cut on top/head
		{"Drawing", "PARAM_DRAWING" },		// Drawing motion
		{"Eyeball X", "PARAM_EYE_BALL_X" },		// Eye ball horizontal movement
		{"Eyeball Y", "PARAM_EYE_BALL_Y" },		// Eye ball vertical movement
		{"EyeL Open", "PARAM_EYE_L_OPEN" },		// Left eye openness
		{"EyeR Open", "PARAM_EYE_R_OPEN" },		// Right eye openness
		{"Eyes invert", "PARAM_EYES_INVERT" },		// Inverted eye expression
		{"Hair move - Back", "PARAM_HAIR_BACK" },		// Hair back movement
		{"Hair move - Front", "PARAM_HAIR_FRONT" },		// Hair front movement
		{"Hair move - Side", "PARAM_HAIR_SIDE" },		// Hair side movement
		{"Hair01", "PARAM_HAIR01" },
		{"Hair02", "PARAM_HAIR02" },
		{"Hair03", "PARAM_HAIR03" },
		{"Hair04", "PARAM_HAIR04" },
		{"Head_size", "PARAM_HEAD_SIZE" },		// Head size
		{"Hide Body", "PARAM_HIDE_BODY" },
		{"Ill", "PARAM_ILL" },		// Illness/sickness expression
		{"Left eye smile", "PARAM_EYE_L_SMILE" },		// Left eye smile
		{"Lift Arms", "PARAM_LIFT_ARMS" },		// Lift both arms together
		{"Mouth Chew", "PARAM_MOUTH_CHEW" },		// Mouth chewing motion
		{"Mouth Crease Hide Right", "PARAM_MOUTH_CREASE_HIDE_RIGHT" },		// Hide right mouth crease
		{"Mouth Deform", "PARAM_MOUTH_FORM" },		// Mouth shape deformation
		{"Mouth Frown Detail", "PARAM_MOUTH_FROWN_DETAIL" },		// Mouth frown detail
		{"Mouth Frown Open", "PARAM_MOUTH_FROWN_OPEN" },		// Mouth frown open state
		{"Mouth Hide", "PARAM_MOUTH_HIDE" },		// Hide mouth element
		{"Mouth Open", "PARAM_MOUTH_OPEN_Y" },		// Mouth vertical open amount
		{"Mouth to nose crease", "PARAM_MOUTH_TO_NOSE_CREASE" },		// Crease from mouth to nose
		{"Mouth Wide Open", "PARAM_MOUTH_WIDE_OPEN" },		// Mouth wide open state
		{"Mud Body", "PARAM_MUD_BODY" },		// Mud on body
		{"Mud Left", "PARAM_MUD_LEFT" },		// Mud on left side
		{"Mud Right", "PARAM_MUD_RIGHT" },		// Mud on right side
		{"Mud Top", "PARAM_MUD_TOP" },		// Mud on top/head
		{"Plaster Right", "PARAM_PLASTER_RIGHT" },		// Plaster on right side
		{"Plaster Top", "PARAM_PLASTER_TOP" },		// Plaster on top/head
		{"Red Eyes", "PARAM_RED_EYES" },		// Red/crying eyes expression
		{"Red Nose", "PARAM_RED_NOSE" },		// Red nose expression
		{"Ribbon", "PARAM_RIBBON" },		// Ribbon visibility
		{"Right eye smile", "PARAM_EYE_R_SMILE" },		// Right eye smile
		{"Right Leg Move", "PARAM_RIGHT_LEG_MOVE" },		// Right leg movement
		{"Ripped Clothing Show", "PARAM_RIPPED_CLOTHING_SHOW" },		// Ripped clothing visibility
		{"Scarf", "PARAM_SCARF" },
		{"Scratches", "PARAM_SCRATCHES" },		// Scratches/cuts
		{"Shadow Face", "PARAM_SHADOW_FACE" },		// Shadow on face
		{"Shocked Eyes", "PARAM_SHOCKED_EYES" },		// Shocked/scared eyes
		{"Silly", "PARAM_SILLY" },		// Silly expression
		{"Smile Wide", "PARAM_SMILE_WIDE" },		// Wide smile
		{"Snot", "PARAM_SNOT" },		// Snot/nose drip
		{"TapToe", "PARAM_TAPTOE" },		// Toe tapping motion
		{"Tear Residue", "PARAM_TEAR_RESIDUE" },		// Tear residue on cheeks
		{"Tear_Left", "PARAM_TEAR_LEFT" },		// Left eye tear
		{"Tear_Right", "PARAM_TEAR_RIGHT" },		// Right eye tear
		{"Tears", "PARAM_TEARS" },		// Crying tears expression
		{"TiredEyes", "PARAM_TIRED_EYES" },		// Tired eye expression
		{"Water", "PARAM_WATER" },		// Water on body
		{"17_MAI_FLAG", "PARAM_17MAI_FLAG_SHOW" }
	};
}
