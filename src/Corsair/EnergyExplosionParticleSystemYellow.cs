using Microsoft.Xna.Framework.Content;

namespace Corsair
{
    /// <summary>
    /// Shield sparks at 30 to 60 % energy: the red sparks' behaviour with a yellow texture.
    /// </summary>
    public class EnergyExplosionParticleSystemYellow : EnergyExplosionParticleSystemRed
    {
        public EnergyExplosionParticleSystemYellow(ContentManager content, int howManyEffects)
            : base(content, howManyEffects) { }

        protected override void InitializeConstants()
        {
            base.InitializeConstants();
            textureFilename = "Textures\\energyexplodeyellow";
        }
    }
}
