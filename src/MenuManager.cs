/*
 * An empty MonoBehaviour: it has no members, so attaching it adds nothing.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
}
