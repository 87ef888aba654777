/*
 * Declares Nappa as a BaseCharacter with no behaviour of its own.
 */
using UnityEngine;

public class Nappa : BaseCharacter
{
}
