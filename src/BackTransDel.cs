/*
 * Declares a delegate mapping an integer to a Transform.
 */
using UnityEngine;

public delegate Transform BackTransDel(int i);
