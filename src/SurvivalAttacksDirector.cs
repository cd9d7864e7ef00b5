/*
 * Holds usage data for one survival attack built around an attack_spline template, with a comparer
 * that orders these entries by the template GameObject's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SurvivalAttackInfo
{
	public attack_spline attack_template;
	public int used_cnt;
	public bool use_next_attack;
	public float next_attack_delay;
	public int group_attack_start_ix;
	public int was_used;

	public SurvivalAttackInfo()
	{
		// Starts at -1, while every other field keeps its zero or false default.
		group_attack_start_ix = -1;
	}
}

[System.Serializable]
public class SurvivalAttackNameComparer : System.Collections.IComparer
{
	public virtual int Compare(object trA, object trB)
	{
		// Both arguments are cast to SurvivalAttackInfo and compared with string.CompareTo, which
		// is culture-sensitive.
		return ((trA as SurvivalAttackInfo).attack_template.gameObject.name).CompareTo((trB as SurvivalAttackInfo).attack_template.gameObject.name);
	}
}
