/// <summary>
/// Index into GM.numbers and GM.score: 0 fighters, 1 the fortress, 2 enemy ships and 3 the
/// no-refuel bonus (GM.score[4] is the total).
/// </summary>
public enum category {
	fighter,
	fortress,
	ship,
	noRefuel,
}
