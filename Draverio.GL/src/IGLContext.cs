/*
 * Exposes the current context handle and a shader-binding call.
 */
namespace Draverio.GL
{
	public interface IGLContext
	{

		ContextHandle Context { get; }

		void ShaderBinding(Shader shader);

	}
}
