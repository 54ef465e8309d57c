namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// How a ladder view's AI generation overlay runs: a new program or a change to one (New, Modify,
/// Generate, Fix), where the generated nets may go (AllowFreePosition, BySerialNetwork), whether
/// only the produced parts are swept (ProduceOnly), and the rendering passes (Render,
/// RenderAbortingFinal). Named by the views (018, 034) and the AI assistant (036) that start it.
/// </summary>
public enum Enum_LadViewAIGeneration
{
    New,
    Modify,
    Generate,
    Fix,
    AllowFreePosition,
    BySerialNetwork,
    ProduceOnly,
    Render,
    RenderAbortingFinal
}
