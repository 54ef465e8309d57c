/*
 * Handler signature for mouse events raised with ErrorWaveMouseEventArgs.
 */
namespace Draverio.View.CodeSys.STs.ErrorWaves
{
    public delegate void ErrorWaveMouseEventHandler(object sender, ErrorWaveMouseEventArgs e);
}
