/*
 * Machine execution modes: single, multi or blocking.
 */
using System;

namespace Makinom
{
	public enum MachineExecutionType
	{
		Single = 0,
		Multi,
		Blocking
	}
}
