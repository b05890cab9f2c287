public enum NPCFraction
{
	StandartNPC,
	Bandit
}
