/*
 * Holds one level's square entries and the two step thresholds that LevelProduct reads.
 */
using UnityEngine;

public class LevelData{
	public basic_square[] objs;
	public int star_2;
	public int star_1;
}
