/// <summary>
/// Character ids by player number: PLAYERn is character id n-1.
/// </summary>
public enum PLAYERID {
	PLAYER2 = 1,
	PLAYER3 = 2,
	PLAYER4 = 3,
	PLAYER5 = 4,
	PLAYER6 = 5,
	PLAYER8 = 7,
	PLAYER9 = 8
}
