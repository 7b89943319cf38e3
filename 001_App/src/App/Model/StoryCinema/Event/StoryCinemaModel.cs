/*
 * Holds the model side of scripted cinema playback. Each event kind derives from CinemaSequence
 * and, when run, passes its own data to a DrawAreaController. CinemaStory is one script entry: it
 * holds one slot per event kind plus a type string, getCinemaSequence picks the slot whose key in
 * CinemaEventType matches that type, and run, runAutoMode and DebugPrint dispatch to it. Every
 * event has a normal path (run) and an auto path (runAutoMode). Some events advance the sequence
 * themselves through ChangeStatusNormalNextSequence or ChangeStatusAutoNextSequence, while others
 * make no advance call here. Helper methods turn stored ints and strings into animations, music
 * names, resource paths and position, alpha and scale values.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

using App;
using App.Model;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Controller;
using App.Controller.StoryCinema;

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Plays one avatar animation. Both paths hand the whole event to controller.PlayAct and make
	/// no advance call here, and getPlayAction maps a PLAY_ACTION to the AvatarAnimation shown.
	/// </summary>
	public class CinemaAction : CinemaSequence
	{
		/// <summary>
		/// The enum starts at 1, so once is 1 and loop is 2.
		/// </summary>
		public enum LOOP_MODE 
		{
			once = 1,
			loop 
		};
		
		/// <summary>
		/// Members are numbered 1 to 33, and each one has an entry in the map built by
		/// getPlayAction, so any declared member can be looked up, while an int outside 1 to 33
		/// cast to this enum cannot.
		/// </summary>
		public enum PLAY_ACTION
		{
			STAND = 1,
		    SEAT = 2,
		    WALK = 3,
		    FROLIC = 4,
		    DANCE = 5,
	    	SHY = 6,
		    KISS_TRHOW = 7,
		    NOD = 8,
		    BYEBYE = 9,
		    BOW = 10,
		    THINK = 11,
		    GYM = 12,
		    SLEEP = 13,
		    SNEEZE = 14,
		    SCRATCH_HEAD = 15,
		    YAWN = 16,
		    SLEEPY = 17,
		    BORED = 18,
		    DISAPPOINTED = 19,
		    SURPRISE = 20,
		    ANGRY = 21,
		    GLAD = 22,
		    CRY = 23,
		    LAUGH = 24,
		    DELICIOUS = 25,
		    EAT = 26,
		    EAT_FORK = 27,
		    EAT_SPOON = 28,
		    DRINK_CUP = 29,
		    DRINK_STRAW = 30,
		    THINK_REVERSE = 31,
		    ANGRY_JONY = 32,
		    GLAD_REVERSE = 33
		};
		
		public int character_type;
		public int character_id;
		public int action;
		public int camera_mode;
		public int loop;
		
		/// <summary>
		/// Built per instance on the first getPlayAction call and null until then.
		/// </summary>
		private Dictionary<CinemaAction.PLAY_ACTION,AvatarAnimation> play_action_dictionary;
		
		public CinemaAction()
		{
		}
		
		/// <summary>
		/// Fills the map on the first call and reuses it afterwards. Several keys share a target:
		/// THINK maps to THINK_NON, and the utensil and drink variants all map to EAT. The
		/// dictionary indexer throws KeyNotFoundException for a key that is not in the map, such as
		/// (PLAY_ACTION)0.
		/// </summary>
		public AvatarAnimation getPlayAction(CinemaAction.PLAY_ACTION key)
		{
			if(this.play_action_dictionary == null)
			{
				this.play_action_dictionary = new Dictionary<CinemaAction.PLAY_ACTION,AvatarAnimation>();
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.STAND,AvatarAnimation.STAND);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.SEAT,AvatarAnimation.SEAT);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.WALK,AvatarAnimation.WALK);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.FROLIC,AvatarAnimation.FROLIC);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.DANCE,AvatarAnimation.DANCE);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.SHY,AvatarAnimation.SHY);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.KISS_TRHOW,AvatarAnimation.KISS_TRHOW);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.NOD,AvatarAnimation.NOD);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.BYEBYE,AvatarAnimation.BYEBYE);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.BOW,AvatarAnimation.BOW);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.THINK,AvatarAnimation.THINK_NON);
				this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.GYM,AvatarAnimation.GYM);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.SLEEP,AvatarAnimation.SLEEP);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.SNEEZE,AvatarAnimation.SNEEZE);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.SCRATCH_HEAD,AvatarAnimation.SCRATCH_HEAD);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.YAWN,AvatarAnimation.YAWN);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.SLEEPY,AvatarAnimation.SLEEPY);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.BORED,AvatarAnimation.BORED);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.DISAPPOINTED,AvatarAnimation.DISAPPOINTED);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.SURPRISE,AvatarAnimation.SURPRISE);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.ANGRY,AvatarAnimation.ANGRY);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.GLAD,AvatarAnimation.GLAD);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.CRY,AvatarAnimation.CRY);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.LAUGH,AvatarAnimation.LAUGH);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.DELICIOUS,AvatarAnimation.DELICIOUS);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.EAT,AvatarAnimation.EAT);
			    // EAT_FORK, EAT_SPOON, DRINK_CUP and DRINK_STRAW reuse the plain EAT animation.
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.EAT_FORK,AvatarAnimation.EAT);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.EAT_SPOON,AvatarAnimation.EAT);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.DRINK_CUP,AvatarAnimation.EAT);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.DRINK_STRAW,AvatarAnimation.EAT);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.THINK_REVERSE,AvatarAnimation.THINK_REVERSE);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.ANGRY_JONY,AvatarAnimation.ANGRY_JONY);
			    this.play_action_dictionary.Add(CinemaAction.PLAY_ACTION.GLAD_REVERSE,AvatarAnimation.GLAD_REVERSE);
			}
			return this.play_action_dictionary[key];
		}
		
		/// <summary>
		/// Normal play passes TRAN_MODE.OFF, while runAutoMode below passes ON. Apart from the base
		/// call, that flag is the only difference between the two paths.
		/// </summary>
		public override bool run(DrawAreaController controller)
		{
			base.run();
			controller.PlayAct(this,TRAN_MODE.OFF);
			return true;
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.PlayAct(this,TRAN_MODE.ON);
			return true;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Zooms the view. A camera_mode of 2 selects ZoomIn, and any other value, including 0, selects
	/// ZoomOut. The whole event, with scale, x, y and anime_mode, is passed to the controller.
	/// </summary>
	public class CinemaCamera : CinemaSequence
	{
		public int camera_mode;
		public float scale;
		public float x;
		public float y;
		public int anime_mode;
		
		public CinemaCamera()
		{
		}
		
		/// <summary>
		/// Auto mode issues the zoom without an advance call. Normal run below advances right after
		/// the zoom.
		/// </summary>
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			if(this.camera_mode == 2)
			{
				controller.ZoomIn(this);
			}
			else
			{
				controller.ZoomOut(this);
			}
			return true;
		}
		
		public override bool run(DrawAreaController controller)
		{
			base.run(controller);
			if(this.camera_mode == 2)
			{
				controller.ZoomIn(this);
			}
			else
			{
				controller.ZoomOut(this);
			}
			// Advances immediately after issuing the zoom.
			controller.ChangeStatusNormalNextSequence();
			return true;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Places or updates one character through controller.SetChara and then advances, using the
	/// normal or auto advance call that matches the mode. CalcZ and CalcDepth derive ordering
	/// values from the inherited script_id and from the two position fields.
	/// </summary>
	public class CinemaCharacter : CinemaSequence
	{
		public enum STATE
		{
			HIDDEN = 0,
			OUT = 1,
			SIT = 2,
			STAND = 3,
			SLEEP = 4
		};
		
		public enum CHARA_TYPE
		{
			MY_SELF = 0,
			OTHERS = 1
		};
		
		/// <summary>
		/// No explicit values are given, so OUT is 0 and POSITION_A to POSITION_E are 1 to 5. This
		/// matches the band width of 5 used by CalcDepth.
		/// </summary>
		public enum POSITION1
		{
			OUT,
			POSITION_A,
			POSITION_B,
			POSITION_C,
			POSITION_D,
			POSITION_E
		};
		
		/// <summary>
		/// Starts at 1, so subtracting 1 in CalcDepth yields bands 0, 1 and 2.
		/// </summary>
		public enum POSITION2
		{
			POSITION_REAR = 1,
			POSITION_MIDDLE = 2,
			POSITION_FRONT = 3
		};
		
		public enum DIRECTION
		{
			RIGHT = 1,
			LEFT = 2
		};
		
		public const string CHARA_PREFIX = "Character";
		private const string DEFAULT_POSITION_NAME = "default";
		
		public int character_type;
		public int character_id;
		
	    public UserAvatar avatar;
		public int character_position1;
		public int character_position2;
	    public int character_direction;
		public int character_status;
		public float character_scale;
		public string nickname;
	    private GameObject charaObj;
		private Vector3 charaPos;
		
		public bool charaEnable = true;
		
		public CinemaCharacter()
		{
		}
		
		public override bool run(DrawAreaController controller)
		{
			base.run(controller);
			controller.SetChara(this);
			controller.ChangeStatusNormalNextSequence();
			return true;
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.SetChara(this);
			controller.ChangeStatusAutoNextSequence();
			return true;
		}
		
		/// <summary>
		/// Negates the inherited script_id, so a later script entry gets a smaller z. For example,
		/// script_id 7 gives -7.
		/// </summary>
		public float CalcZ()
		{
			float ret = 0;
			ret = -1 * script_id;
			return ret;
		}
		
		/// <summary>
		/// Folds both position fields into one index with five slots per band. POSITION_C (3) with
		/// POSITION_FRONT (3) gives 3 + (3-1)*5 = 13, and POSITION_A (1) with POSITION_REAR (1)
		/// gives 1. Over the declared enum values the result stays between 0 and 15.
		/// </summary>
		public int CalcDepth()
		{
			int ret = 0;
			ret = this.character_position1 + (this.character_position2-1)*5;
			return ret;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Clears characters through the controller's avatars_camera_panel_controller and then
	/// advances, using the normal or auto advance call that matches the mode.
	/// </summary>
	public class CinemaClearCharacter : CinemaSequence
	{
		public CinemaClearCharacter()
		{
		}
		
		public override bool run(DrawAreaController controller)
		{
			base.run();
			controller.avatars_camera_panel_controller.ClearCharacters();
			controller.ChangeStatusNormalNextSequence();
			return true;
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.avatars_camera_panel_controller.ClearCharacters();
			controller.ChangeStatusAutoNextSequence();
			return true;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Only advances the sequence and carries no data of its own.
	/// </summary>
	public class CinemaEnd : CinemaSequence
	{
		public CinemaEnd()
		{
		}
		
		public override bool run(DrawAreaController controller)
		{
			base.run();
			controller.ChangeStatusNormalNextSequence();
			return true;
		}
		
		/// <summary>
		/// Auto mode calls run first, which already makes the normal advance call, and then makes
		/// the auto advance call, so both calls are issued in that order.
		/// </summary>
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			this.run(controller);
			controller.ChangeStatusAutoNextSequence();
			return true;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// String keys for CinemaStory.type, each matching one case in getCinemaSequence. A new event
	/// kind needs a constant here, a field on CinemaStory and a case in that switch.
	/// </summary>
	public class CinemaEventType
	{
		public const string ANI = "ANI";
		public const string STG = "STG";
		public const string T_STR = "T_STR";
		public const string T_FIN = "T_FIN";
		public const string CHAR = "CHAR";
		public const string MOV = "MOV";
		public const string TEXT = "TEXT";
		public const string ACT = "ACT";
		public const string FADE_IN = "FADE_IN";
		public const string SCNG_START = "SCNG_START";
		public const string SCNG_END = "SCNG_END";
		public const string FADE_OUT = "FADE_OUT";
		public const string PRE = "PRE";
		public const string WAIT = "WAIT";
		public const string END = "END";
		public const string CRL_CHAR = "CRL_CHAR";
		public const string TRAN_STR = "TRAN_STR";
		public const string TRAN_END = "TRAN_END";
		public const string CAMERA = "CAMERA";
		
		public CinemaEventType()
		{
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Both paths hand the event to controller.FadeIn and make no advance call here.
	/// </summary>
	public class CinemaFadeIn : CinemaSequence
	{
		public CinemaFadeIn()
		{
		}
		
		public override bool run(DrawAreaController controller)
		{
			base.run(controller);
			controller.FadeIn(this);
			return true;
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.FadeIn(this);
			return true;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Both paths hand the event to controller.FadeOut and make no advance call here.
	/// </summary>
	public class CinemaFadeOut : CinemaSequence
	{
		public CinemaFadeOut()
		{
		}
		
		public override bool run(DrawAreaController controller)
		{
			base.run(controller);
			controller.FadeOut(this);
			return true;
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.FadeOut(this);
			return true;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Moves a character through controller.MoveChara, with TRAN_MODE.OFF in normal play and ON in
	/// auto play. GetMoveType and GetMoveSpeed derive the gait and speed from inout_way and speed.
	/// </summary>
	public class CinemaMove : CinemaSequence
	{	
		/// <summary>
		/// Numbered 1 to 10, and the even-numbered ways are the run variants that GetMoveType
		/// checks one by one.
		/// </summary>
		public enum IN_OUT_WAY
		{
			COME_IN_WALK_FROM_RIGHT = 1,
			COME_IN_RUN_FROM_RIGHT = 2,
			COME_IN_WALK_FROM_LEFT = 3,
			COME_IN_RUN_FROM_LEFT = 4,
			GO_OUT_WALK_TO_RIGHT = 5,
			GO_OUT_RUN_TO_RIGHT = 6,
			GO_OUT_WALK_TO_LEFT = 7,
			GO_OUT_RUN_TO_LEFT = 8,
			POINT_TO_POINT_WALK = 9,
			POINT_TO_POINT_RUN = 10
		}
		
		public enum MOVE_TYPE
		{
			RUN = 1,
			WALK = 2
		}
		
		public int character_type;
		public int character_id;
		
		public int inout_way;
		public int speed;
		public int action;
		public int character_position1;
		public int character_position2;
		
		public CinemaMove()
		{
		}
		
		public override bool run(DrawAreaController controller)
		{
			base.run(controller);
			controller.MoveChara(this,TRAN_MODE.OFF);
			return true;
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.MoveChara(this,TRAN_MODE.ON);
			return true;
		}
		
		/// <summary>
		/// Returns RUN only for ways 2, 4, 6, 8 and 10. Every other value, including 0 or a number
		/// outside the enum, falls through to WALK.
		/// </summary>
		public MOVE_TYPE GetMoveType()
		{
			if(this.inout_way == (int)CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_RIGHT)
			{
				return MOVE_TYPE.RUN;
			}
			else if(this.inout_way == (int)CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_LEFT)
			{
				return MOVE_TYPE.RUN;
			}
			else if(this.inout_way == (int)CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_RIGHT)
			{
				return MOVE_TYPE.RUN;
			}
			else if(this.inout_way == (int)CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_LEFT)
			{
				return MOVE_TYPE.RUN;
			}
			else if(this.inout_way == (int)CinemaMove.IN_OUT_WAY.POINT_TO_POINT_RUN)
			{
				return MOVE_TYPE.RUN;
			}
			else
			{
				return MOVE_TYPE.WALK;
			}
		}
		
		/// <summary>
		/// Starts from a default chosen by gait, 35 for walk and 50 for run, and a positive speed
		/// overrides it. Zero or a negative speed keeps the default. For example, inout_way 2 with
		/// speed 0 gives 50, and the same way with speed 20 gives 20.
		/// </summary>
		public int GetMoveSpeed()
		{
			CinemaMove.MOVE_TYPE _move_type = this.GetMoveType();
			int _speed = 0;
			if(_move_type == CinemaMove.MOVE_TYPE.WALK)
			{
				_speed = 35;
			}
			else
			{
				_speed = 50;
			}
			if(this.speed > 0)
			{
				_speed = this.speed;
			}
			return _speed;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Drives pre-animation announcements. run chooses a controller call from announce, and the
	/// helper methods read single-digit gimmick flags from gimic_mode_image and gimic_mode_cap.
	/// From these flags they derive alpha, position offset and scale, separately for the image
	/// target and the caption target.
	/// </summary>
	public class CinemaPreAnime : CinemaSequence
	{
		public enum ANNOUNCE
		{
			ANNOUNCE_START = 1,
			ANNOUNCE_NORMAL = 2,
			ANNOUNCE_END = 3
		}
		
		public enum GIMIC_MODE_MOVE 
		{
			DONT_MOVE = 0,
			FROM_RIGHT,
			FROM_LEFT,
			FROM_TOP,
			FROM_BOTTOM,
			FROM_RIGHT_TOP,
			FROM_RIGHT_BOTTOM,
			FROM_LEFT_TOP,
			FROM_LEFT_BOTTOM
		}
		
		public enum GIMIC_MODE_ALPHA
		{
			OFF = 0,
			ON = 1 
		}
		
		public enum GIMIC_MODE_SCALE
		{
			OFF = 0,
			ON = 1
		}
		
		public enum TARGET
		{
			PRE_IMAGE = 1,
			PRE_CAP = 2
		}
		
		/// <summary>
		/// Character positions within a gimmick string: index 0 holds the move mode, index 1 the
		/// alpha flag and index 2 the scale flag.
		/// </summary>
		const int INDEX_GIMIC_MODE_MOVE = 0;
		const int INDEX_GIMIC_MODE_ALPHA = 1;
		const int INDEX_GIMIC_MODE_SCALE = 2;
		
		public int announce;
		public string image_url;
		public string cap;
		public string text1;
		public string gimic_mode_image;
		public string gimic_mode_cap;
		
		public CinemaPreAnime()
		{
		}
		
		/// <summary>
		/// ANNOUNCE_START shows the start message and ANNOUNCE_NORMAL shows nothing. Any other
		/// value, ANNOUNCE_END or otherwise, shows the next title. No advance call is made here.
		/// </summary>
		public override bool run(DrawAreaController controller)
		{
			base.run();
			if(this.announce == (int)CinemaPreAnime.ANNOUNCE.ANNOUNCE_START)
			{
				controller.ShowPreStartMessage(this);
			}
			else if(this.announce != (int)CinemaPreAnime.ANNOUNCE.ANNOUNCE_NORMAL)
			{
				controller.ShowNextTitle(this);
			}
			return true;
		}
		
		/// <summary>
		/// Auto mode takes the same announce branch as normal play.
		/// </summary>
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			run(controller);
			return true;
		}
		
		/// <summary>
		/// Parses the first character as a number, and null or empty gives DONT_MOVE. No length
		/// check is needed beyond that, because a non-empty string always has index 0. A non-digit
		/// character makes Int32.Parse throw FormatException. For example, "210" gives 2, which is
		/// FROM_LEFT.
		/// </summary>
		private int _getGimmicModeMove(string gimic_mode)
		{
			if(string.IsNullOrEmpty(gimic_mode))
			{
				return (int)CinemaPreAnime.GIMIC_MODE_MOVE.DONT_MOVE;
			}
			return System.Int32.Parse(gimic_mode.Substring(INDEX_GIMIC_MODE_MOVE,1));
		}
		
		public int getGimmicModeMoveCap()
		{
			return this._getGimmicModeMove(this.gimic_mode_cap);
		}
		
		public int getGimmicModeMoveImage()
		{
			return this._getGimmicModeMove(this.gimic_mode_image);
		}
		
		public int getGimmicModeAlphaImage()
		{
			return this._getGimmicModeAlpha(this.gimic_mode_image);
		}
		
		public int getGimmicModeAlphaCap()
		{
			return this._getGimmicModeAlpha(this.gimic_mode_cap);
		}
		
		/// <summary>
		/// Needs at least two characters, and shorter strings give OFF. For example, "210" gives 1,
		/// which is ON.
		/// </summary>
		private int _getGimmicModeAlpha(string gimic_mode)
		{
			if(string.IsNullOrEmpty(gimic_mode))
			{
				return (int)CinemaPreAnime.GIMIC_MODE_ALPHA.OFF;
			}
			if(gimic_mode.Length < 2)
			{
				return (int)CinemaPreAnime.GIMIC_MODE_ALPHA.OFF;
			}
			return System.Int32.Parse(gimic_mode.Substring(CinemaPreAnime.INDEX_GIMIC_MODE_ALPHA,1));
		}
		
		/// <summary>
		/// Needs at least three characters, so "21" gives OFF. For "210" the third digit is 0,
		/// which is also OFF.
		/// </summary>
		private int _getGimmicModeScale(string gimic_mode)
		{
			if(string.IsNullOrEmpty(gimic_mode))
			{
				return (int)CinemaPreAnime.GIMIC_MODE_SCALE.OFF;
			}
			if(gimic_mode.Length < 3)
			{
				return (int)CinemaPreAnime.GIMIC_MODE_SCALE.OFF;
			}
			return System.Int32.Parse(gimic_mode.Substring(CinemaPreAnime.INDEX_GIMIC_MODE_SCALE,1));
		}
		
		public int GetGimmicModeScaleCap()
		{
			return this._getGimmicModeScale(this.gimic_mode_cap);
		}
		
		public int GetGimmicModeScaleImage()
		{
			return this._getGimmicModeScale(this.gimic_mode_image);
		}
		
		/// <summary>
		/// Returns 1.0 unless the target's alpha flag is ON. When it is ON, the result is 0.5 for
		/// the image and 0.2 for the caption, and any flag other than 1 leaves 1.0. Any target
		/// other than PRE_IMAGE is treated as the caption.
		/// </summary>
		public float JudgeAlpha(CinemaPreAnime.TARGET _target)
		{
			float _alpha = 1.0f;
			float _alpha_val = 0;
			CinemaPreAnime.GIMIC_MODE_ALPHA _judge = CinemaPreAnime.GIMIC_MODE_ALPHA.OFF;
			if(_target == CinemaPreAnime.TARGET.PRE_IMAGE)
			{
				_judge = (CinemaPreAnime.GIMIC_MODE_ALPHA)this.getGimmicModeAlphaImage();
				_alpha_val = 0.5f;
			}
			else
			{
				_judge = (CinemaPreAnime.GIMIC_MODE_ALPHA)this.getGimmicModeAlphaCap();
				_alpha_val = 0.2f;
			}
			
			switch(_judge)
			{
				case CinemaPreAnime.GIMIC_MODE_ALPHA.ON:
					_alpha = _alpha_val;
					break;
			}
			return _alpha;
		}
		
		/// <summary>
		/// Offsets a copy of the given position by the move mode: 50 units for the image and 100
		/// for the caption. Right and left change x, top and bottom change y, and the diagonals
		/// change both. For example, the caption with FROM_RIGHT_TOP at (10,20,0) gives
		/// (110,120,0). DONT_MOVE or an unlisted mode returns an unchanged copy, and z never
		/// changes.
		/// </summary>
		public Vector3 JudgeMoveFrom(CinemaPreAnime.TARGET _target,Vector3 _now)
		{
			float _x = 0;
			float _y = 0;
			Vector3 ret = new Vector3(_now.x,_now.y,_now.z);
			float _amount_of_correct_amount_of_movelement_y_down = 0;
			float _amount_of_correct_amount_of_movelement_y_up = 0;
			float _amount_of_correct_amount_of_movelement_x_left = 0;
			float _amount_of_correct_amount_of_movelement_x_right = 0;
			CinemaPreAnime.GIMIC_MODE_MOVE _judge = CinemaPreAnime.GIMIC_MODE_MOVE.DONT_MOVE;
			if(_target == CinemaPreAnime.TARGET.PRE_IMAGE)
			{
				_judge = (CinemaPreAnime.GIMIC_MODE_MOVE)this.getGimmicModeMoveImage();
				_amount_of_correct_amount_of_movelement_y_down = -50;
				_amount_of_correct_amount_of_movelement_y_up = 50;
				_amount_of_correct_amount_of_movelement_x_left = -50;
				_amount_of_correct_amount_of_movelement_x_right = 50;
			}
			else
			{
				_judge = (CinemaPreAnime.GIMIC_MODE_MOVE)this.getGimmicModeMoveCap();
				_amount_of_correct_amount_of_movelement_y_down = -100;
				_amount_of_correct_amount_of_movelement_y_up = 100;
				_amount_of_correct_amount_of_movelement_x_left = -100;
				_amount_of_correct_amount_of_movelement_x_right = 100;
			}
			switch(_judge)
			{
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_RIGHT:
				_x = _amount_of_correct_amount_of_movelement_x_right;
				break;
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_LEFT:
				_x = _amount_of_correct_amount_of_movelement_x_left;
				break;
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_TOP:
				_y = _amount_of_correct_amount_of_movelement_y_up;
				break;
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_BOTTOM:
				_y = _amount_of_correct_amount_of_movelement_y_down;
				break;
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_LEFT_BOTTOM:
				_x = _amount_of_correct_amount_of_movelement_x_left;
				_y = _amount_of_correct_amount_of_movelement_y_down;
				break;
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_LEFT_TOP:
				_x = _amount_of_correct_amount_of_movelement_x_left;
				_y = _amount_of_correct_amount_of_movelement_y_up;
				break;
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_RIGHT_BOTTOM:
				_x = _amount_of_correct_amount_of_movelement_x_right;
				_y = _amount_of_correct_amount_of_movelement_y_down;
				break;
			case CinemaPreAnime.GIMIC_MODE_MOVE.FROM_RIGHT_TOP:
				_x = _amount_of_correct_amount_of_movelement_x_right;
				_y = _amount_of_correct_amount_of_movelement_y_up;
				break;
			}
			ret.Set(ret.x+_x,ret.y+_y,ret.z);
			return ret;
		}
		
		/// <summary>
		/// Multiplies x and y of a copy by 1.5 when the target's scale flag is ON, so (2,2,1)
		/// becomes (3,3,1). Otherwise it returns an unchanged copy, and z is always kept.
		/// </summary>
		public Vector3 JudgeScale(CinemaPreAnime.TARGET _target,Vector3 _now)
		{
			float _x = 1.0f;
			float _y = 1.0f;
			Vector3 ret = new Vector3(_now.x,_now.y,_now.z);
			CinemaPreAnime.GIMIC_MODE_SCALE _judge = CinemaPreAnime.GIMIC_MODE_SCALE.OFF;
			if(_target == CinemaPreAnime.TARGET.PRE_IMAGE)
			{
				_judge = (CinemaPreAnime.GIMIC_MODE_SCALE)this.GetGimmicModeScaleImage();
			}
			else
			{
				_judge = (CinemaPreAnime.GIMIC_MODE_SCALE)this.GetGimmicModeScaleCap();
			}
			switch(_judge)
			{
			case CinemaPreAnime.GIMIC_MODE_SCALE.ON:
				_x = 1.5f;
				_y = 1.5f;
				break;
			}
			ret.Set(ret.x*_x,ret.y*_y,ret.z);
			return ret;
		}
		
		/// <summary>
		/// Hands the interrupt to controller.SkipPreAnimation without calling the base
		/// implementation.
		/// </summary>
		public override void Interrupt(DrawAreaController controller)
		{
			controller.SkipPreAnimation(this);
		}
		
		/// <summary>
		/// Builds a relative resource path, so image_url "a01" gives "Cinema/pre/a01".
		/// </summary>
		public string GetUrl()
		{
			return "Cinema/pre/" + this.image_url;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Only auto mode is overridden here, and it advances immediately. Normal run uses the base
	/// implementation.
	/// </summary>
	public class CinemaSceneChangeEnd : CinemaSequence
	{
		public CinemaSceneChangeEnd()
		{
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.ChangeStatusAutoNextSequence();
			return true;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Only auto mode is overridden here, and it advances immediately. Normal run uses the base
	/// implementation.
	/// </summary>
	public class CinemaSceneChangeStart : CinemaSequence
	{
		public CinemaSceneChangeStart()
		{
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			controller.ChangeStatusAutoNextSequence();
			return true;
		}
		
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// Sets the stage and the background music. bgm is stored as an int and cast to BGM to look up
	/// a track name.
	/// </summary>
	public class CinemaStage : CinemaSequence
	{
		public enum BGM
		{
			MAIN = 1,
			HAPPY = 2,
			HURRY_UP = 3,
			SERIOUS = 4
		}
		
		public string stage_id;
		public int bgm;
		
		/// <summary>
		/// Built per instance on the first getCinemaBGM call.
		/// </summary>
		private Dictionary<CinemaStage.BGM,string> bgm_dictionary;
		
		public CinemaStage()
		{
		}
		
		/// <summary>
		/// Fills the map on first use. The indexer throws KeyNotFoundException for a value outside
		/// 1 to 4, such as a bgm left at 0.
		/// </summary>
		public string getCinemaBGM(CinemaStage.BGM key)
		{
			if(this.bgm_dictionary == null)
			{
				this.bgm_dictionary = new Dictionary<CinemaStage.BGM,string>();
				this.bgm_dictionary.Add(CinemaStage.BGM.MAIN,"BGM_002");
				this.bgm_dictionary.Add(CinemaStage.BGM.HAPPY,"BGM_003");
				this.bgm_dictionary.Add(CinemaStage.BGM.HURRY_UP,"BGM_004");
				this.bgm_dictionary.Add(CinemaStage.BGM.SERIOUS,"BGM_005");
			}
			return this.bgm_dictionary[key];
		}
		
		
		/// <summary>
		/// The parameterless overload only forwards to the base implementation.
		/// </summary>
		public override bool run()
		{
			base.run();
			return true;
		}
		
		/// <summary>
		/// Does not call the base implementation. It sets the stage first and then the music, so an
		/// out-of-range bgm throws inside getCinemaBGM after SetStage has already run. No advance
		/// call is made here; runAutoMode adds one.
		/// </summary>
		public override bool run(DrawAreaController controller)
		{
			controller.SetStage(this);
			controller.SetBGM(this.getCinemaBGM((CinemaStage.BGM)this.bgm));
			return true;
		}
		
		public override bool runAutoMode(DrawAreaController controller)
		{
			base.runAutoMode(controller);
			run(controller);
			controller.ChangeStatusAutoNextSequence();
			return true;
		}
		
		/// <summary>
		/// Builds a relative resource path, so stage_id "s01" gives "Cinema/s01".
		/// </summary>
		public string getStagePath()
		{
			return "Cinema/" + this.stage_id;
		}
	}
}

namespace App.Model.StoryCinema.Event
{
	/// <summary>
	/// One script entry: a type key plus one field per event kind. Only the field named by type is
	/// used by the methods below.
	/// </summary>
	public class CinemaStory : ModelBase
	{
		public CinemaStage stg_scene;
		public CinemaEnd end_scene;
		public CinemaText text_scene;
		public CinemaMove mov_scene;
		public CinemaTitleAnime ani_scene;
		public CinemaCharacter char_scene;
		public CinemaAction act_scene;
		public CinemaWait wait_scene;
		public CinemaTitleStart t_str_scene;
		public CinemaTitleFin t_fin_scene;
		public CinemaFadeIn fade_in_scene;
		public CinemaFadeOut fade_out_scene;
		public CinemaSceneChangeStart scng_start_scene;
		public CinemaSceneChangeEnd scng_end_scene;
		public CinemaClearCharacter crl_char_scene;
		public CinemaPreAnime pre_scene;
		public CinemaTranStart tran_str_scene;
		public CinemaTranEnd tran_end_scene;
		public CinemaCamera camera_scene;
		
		public string type;
		
		public CinemaStory()
		{
		}
		
		/// <summary>
		/// Maps type to its field and writes the key onto the returned event's type. The matching
		/// field must be set, because ret.type is assigned right after the selection. A type that
		/// matches no case returns null.
		/// </summary>
		public CinemaSequence getCinemaSequence()
		{
			CinemaSequence ret = null;
			switch(this.type)
			{
				case CinemaEventType.ANI:
					ret = this.ani_scene;
					ret.type = CinemaEventType.ANI;
					break;
				case CinemaEventType.STG:
					ret = this.stg_scene;
					ret.type = CinemaEventType.STG;
					break;
				case CinemaEventType.T_STR:
					ret = this.t_str_scene;
					ret.type = CinemaEventType.T_STR;
					break;
				case CinemaEventType.T_FIN:
					ret = this.t_fin_scene;
					ret.type = CinemaEventType.T_FIN;
					break;
				case CinemaEventType.CHAR:
					ret = this.char_scene;
					ret.type = CinemaEventType.CHAR;
					break;
				case CinemaEventType.MOV:
					ret = this.mov_scene;
					ret.type = CinemaEventType.MOV;
					break;
				case CinemaEventType.TEXT:
					ret = this.text_scene;
					ret.type = CinemaEventType.TEXT;
					break;
				case CinemaEventType.ACT:
					ret = this.act_scene;
					ret.type = CinemaEventType.ACT;
					break;
				case CinemaEventType.FADE_IN:
					ret = this.fade_in_scene;
					ret.type = CinemaEventType.FADE_IN;
					break;
				case CinemaEventType.SCNG_START:
					ret = this.scng_start_scene;
					ret.type = CinemaEventType.SCNG_START;
					break;
				case CinemaEventType.SCNG_END:
					ret = this.scng_end_scene;
					ret.type = CinemaEventType.SCNG_END;
					break;
				case CinemaEventType.FADE_OUT:
					ret = this.fade_out_scene;
					ret.type = CinemaEventType.FADE_OUT;
					break;
				case CinemaEventType.PRE:
					ret = this.pre_scene;
					ret.type = CinemaEventType.PRE;
					break;
				case CinemaEventType.WAIT:
					ret = this.wait_scene;
					ret.type = CinemaEventType.WAIT;
					break;
				case CinemaEventType.END:
					ret = this.end_scene;
					ret.type = CinemaEventType.END;
					break;
				case CinemaEventType.CRL_CHAR:
					ret = this.crl_char_scene;
					ret.type = CinemaEventType.CRL_CHAR;
					break;
				case CinemaEventType.TRAN_STR:
					ret = this.tran_str_scene;
					ret.type = CinemaEventType.TRAN_STR;
					break;
				case CinemaEventType.TRAN_END:
					ret = this.tran_end_scene;
					ret.type = CinemaEventType.TRAN_END;
					break;
				case CinemaEventType.CAMERA:
					ret = this.camera_scene;
					ret.type = CinemaEventType.CAMERA;
					break;
			}
			return ret;
		}
		
		/// <summary>
		/// Requires getCinemaSequence to return an event. It returns that event's normal-path
		/// result, which is true for every override in these classes.
		/// </summary>
		public bool run(DrawAreaController draw_area_controller)
		{
			CinemaSequence cinema_sequence = this.getCinemaSequence();
			return cinema_sequence.run(draw_area_controller);
		}
		
		/// <summary>
		/// Same dispatch as run, but on the event's auto path.
		/// </summary>
		public bool runAutoMode(DrawAreaController draw_area_controller)
		{
			CinemaSequence cinema_sequence = this.getCinemaSequence();
			return cinema_sequence.runAutoMode(draw_area_controller);
		}
		
		/// <summary>
		/// Delegates printing to the event selected by type.
		/// </summary>
		public void DebugPrint()
		{
			CinemaSequence cinema_sequence = this.getCinemaSequence();
			cinema_sequence.DebugPrint();
		}
	}
}
