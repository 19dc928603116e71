// Stand-in for Unity's legacy ParticleEmitter: nothing is drawn, so emitting makes no particles.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public void Emit()
        {
        }
    }
}
