/*
 * Holds the message name used to signal a change in gold.
 */
using UnityEngine;

public class MsgKey {
	public const string GOLD_CHANGE = "GoldChange"; 
}
