public enum AICharacterState
{
	None,
	Neutral,
	Patrol,
	Follow,
	Attack,
	GetOutFromCar,
	Escape
}
