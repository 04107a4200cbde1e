// Pickup kinds; a pickup's object tag is one of these names.
public enum Tags { None, Pistol, Skorpion, Granade, Rocket, Ak47, M16, UMP45, Shotgun, Conserve, Aid, RadiationCure }

// Weapon kinds; converted to and from Tags by name.
public enum TypeWeapon { None, Pistol, Skorpion, Granade, Rocket, Ak47, M16, UMP45, Shotgun }

public enum TypeFauna { BigSpider, SmallSpider, Zombie, Soldier, FutureSoldier }

// BaseEnemy draws Stay or Walk by number, so these values are fixed.
public enum StateAI { None = 0, Stay = 1, Walk = 2, Attack = 3 }
