/*
 * Declares the action a simulation has queued, as a kind plus one integer argument, and the run
 * states.
 */
namespace Draverio.Common.Simulate
{
	public enum Enum_SimulateAction
    {
		None = 0,
		StepFace,
		StepEnter,
		JumpOut,
		JumpTo
	}


	/// <summary>
	/// Run is zero, so a default status reads as Run, not Stop.
	/// </summary>
	public enum Enum_SimulateStatus
	{
		Run = 0,
		Pause,
		Stop
	}


	public interface ISimulateAction
	{

		/// <summary>
		/// 予約されている操作の種類を取得します。
		/// </summary>
		Enum_SimulateAction E
		{
			get;
		}


		/// <summary>
		/// 操作に渡される引数を取得します。
		/// </summary>
		int A
		{
			get;
		}

	}
}
