// Stand-in for Particle Playground (ParticlePlayground): empty component, the game only names its type; not the asset's code.
using UnityEngine;

namespace ParticlePlayground;

public class PlaygroundParticlesC : MonoBehaviour { }
