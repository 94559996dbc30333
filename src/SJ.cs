/*
 * Static round state shared by Main and GiveZhen: end, hit and win flags, plus shots left.
 */
using UnityEngine;

public class SJ
{
	public static bool isOver;
	public static bool isGuo;
	public static int Zhenshu;
	public static bool isCG;

}
