/*
 * Empty managed behaviour that declares no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild;

public class HideIfPurchased : PRIBEVAN.ManagedBehaviour
{
}
