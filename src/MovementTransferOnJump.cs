/*
 * Declares four serializable modes for how movement is carried over when jumping.
 */
using System;
using UnityEngine;


[Serializable]
public enum MovementTransferOnJump
{
	None,
	InitTransfer,
	PermaTransfer,
	PermaLocked,
}
