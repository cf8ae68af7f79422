/*
 * Holds the enums shared across the game and the data record for one adventure. The enums cover
 * the game mode, the panel variant, and the states of the game, player, family members, enemies,
 * help and camera. No enum sets explicit values, so each member's number is its position counted
 * from zero; for example, kEnemyPteranodon is 1. Inserting or reordering members therefore shifts
 * the number of every member that follows.
 */
using UnityEngine;

/** 
Enums are used here instead of strings, so Constants.cs is important.
**/

public static class Constants
{
		public enum GameType
		{
				kGameTypeNormal,
				kGameTypeAdventures,
				kGameTypeBattles
	
		}

		public enum AdventuresPanelType
		{
				kAdventuresPanelStart,
				kAdventuresPanelFailed,
				kAdventuresPanelCompleted	
		}
		
		//What state the game is currently in
		public enum GameState
		{
				kGameStateNotStarted,
				kGameStateStarted,
				kGameStatePaused,
				kGameStateEnded
		}
		public enum FamilyMemberState
		{
				kFamilyMemberIdle,
				kFamilyMemberRunning,
				kFamilyMemberDead,
				kFamilyMemberAttacking,
				kFamilyMemberRunningBack,
				kFamilyMemberFree,
				kFamilyMemberChangingDirection
		}

		public enum EnemyState
		{
				kEnemyFree,
				kEnemyIdle,
				kEnemyRunning,
				kEnemyDead,
				kEnemyChangingDirection,
				kEnemyAttacking
		}

		public enum EnemyTriggerType
		{
				kEnemyTriggerSmall,
				kEnemyTriggerBig
		}
	
		public enum PlayerState
		{
				kPlayerIdle,
				kPlayerWalking,
				kPlayerRunning,
				kPlayerJumpingUp,
				kPlayerJumpingDown,
				kPlayerAttacking,
				kPlayerTakingDamage,
				kPlayerDead
		}

		public enum HelpState
		{
				kHelpNoFamily,
				kHelpNoEnemy,
				kHelpOn
		}

		public enum CameraState
		{
				kCameraStarting,
				kCameraBack,
				kCameraTop,
				kCameraRotating
				
		}

		/// <summary>
		/// Because kEnemyNone sits at 0, the six enemy types used for battles take the values 1 to
		/// 6, in the same order as MenuClickHandler's Battle1 to Battle6 buttons.
		/// </summary>
		public enum EnemyType
		{
				kEnemyNone,
				kEnemyPteranodon,
				kEnemyParasaurolophus,
				kEnemyTriceratops,
				kEnemySpinosarurus,
				kEnemyTrex,
				kEnemyRaptor,
				kEnemySmallRaptor,
				kEnemyRabbit,
				kEnemyPig,
				kEnemySmallPig,
				kEnemyBirdDino,
				
					
		}

		public enum ExtraType
		{
				kExtraNone,
				kExtraMate,
				kExtraSpecialLion,
				kExtraBabyElephant,
				kExtraBabyWarthog,
				kExtraCount
		}
		
		/// <summary>
		/// Describes one adventure. targetType and killCount are parallel arrays: entry i of
		/// killCount is the count paired with enemy type i. bonusValue and the extra type and count
		/// are carried alongside.
		/// </summary>
		public struct AdventuresData
		{
				private string heading;
				private string description;
				private EnemyType[] targetType;
				private int[] killCount;
				private int bonusValue;
				private ExtraType extraType;
				private int extraCount;
			
				public AdventuresData (string heading, string description, int[] killCount, int bonusValue, EnemyType[] targetType, ExtraType extraType, int extraCount)
				{
						this.heading = heading;
						this.description = description;
						this.killCount = killCount;
						this.bonusValue = bonusValue;
						this.targetType = targetType;
						this.extraType = extraType;
						this.extraCount = extraCount;
				}
				
				public string Heading ()
				{
						return heading;
				}
				
				public string Description ()
				{
						return description;
				}
				
				/// <summary>
				/// Returns the stored array itself, not a copy. A caller writing into it changes
				/// this record and every copy of the struct, since the copies share the array.
				/// </summary>
				public int[] KillCount ()
				{
						return killCount;
				}
				
				public int BonusValue ()
				{
						return bonusValue;
				}
			
				public EnemyType[] TargetType ()
				{
						return targetType;
				}
				
				public ExtraType Extra ()
				{
						return extraType;
				}
				
				public int ExtraCount ()
				{
						return extraCount;
				}
		}

	
}
