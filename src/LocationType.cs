// The numbers are the ones Schedule.json uses.
public enum LocationType
{
	Elevator,
	Room,
	Area,
	Convo,
	Staff,
	Drop,
	Loiter,
	Sleep
}
