/*
 * The enums that the game's scripts switch on, each with only the members that they use.
 */
public enum GameState { None, Start, Pause, Revive, Win, Lose, Clear }
public enum PlayerMove { None, Hook }
public enum SpriteState { None, Render, Rolling, Drop, Swing, Win, Die, Reborn }
public enum StickmanKind { Player, Bot }
public enum ItemKind { Coin, Reward }
public enum AudioKind { Background, Effect, All }
public enum ObjectKind { FxWin, FxDie, FxStar }
public enum BodyType { Dynamic, Kinematic, Static }
public enum ReflectKind { TopToBottom, LeftToRight, RightToLeft, BottomToTop }
public enum Vector { All, X, Y, Z }
public enum AdStates { Show, Loaded, Finish, Skipped, Failed }
public enum NativeKind { Banner, Panel, Full, Dynamic }
