/*
 * Declares ReceiverScreenPTW, a MonoBehaviour with no members of its own.
 */
using UnityEngine.UI;
using UnityEngine;
using SolvotoCore;
using TMPro;
using Debug = UnityEngine.Debug;

public class ReceiverScreenPTW : MonoBehaviour
{
}
