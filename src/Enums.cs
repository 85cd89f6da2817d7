/// <summary>
/// The game's enumerations. A GameModes name is also the "GameMode" string StageClearScene reads.
/// </summary>
public enum GameModes { Cleaning, Survival, RunorDie, Single }

public enum EnemyBehaviours { idle, walk, attack, rangedattack, patrol, dead }

public enum WeaponStatus { normal, reloading, empty }

public enum WeaponHoldTypes { }

public enum ControlType { topdown1, topdown2, tps1, tps2, fps }

// In the order of TopDownControl2's _movementAnimationNames.
public enum CharacterBehaviours { idle, walkforward, walkbackwards, strafeleft, straferight, strafediagonalfrontleft, strafediagonalfrontright, strafediagonalbackleft, strafediagonalbackright }

public enum PatrolTypes { premade, premadeRelax, random, randomRelax }

public enum ShopMenu { buyweaponmenu, upgrademenu }
