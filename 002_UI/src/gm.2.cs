/*
 * Declares an empty internal class named gm with no members.
 */
using UnityEngine;

class gm
{
}
