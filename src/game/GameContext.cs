/*
 * Sets up the StrangeIoC context for the game scene. Core setup replaces the command binder with a
 * SignalCommandBinder. mapBindings then registers the scene's manager views, found under the
 * context view, as fixed values, and registers each signal type as a singleton. Launch dispatches
 * StartSignal, which the command binder routes to StartCommand.
 */
using strange.extensions.command.impl;
using strange.extensions.command.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
    public class GameContext : MVCSContext
    {
        public GameContext(MonoBehaviour view): base(view)
        {

        }

        /// <summary>
        /// The base setup must run first, because the swap below removes the default ICommandBinder
        /// that it registers. That way commandBinder in mapBindings is a SignalCommandBinder, which
        /// can map signals to commands.
        /// </summary>
        protected override void addCoreComponents()
        {
            base.addCoreComponents();
 
    // Now unbind existing ICommandBinder binding from the base class
            injectionBinder.Unbind<ICommandBinder>();
 
    // Rebind ICommandBinder to our new SignalCommandBinder
            injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>();                       
        }

        protected override void mapBindings()
        {

            // Bind the views with Strange
            injectionBinder.Bind<GameManagerView>().ToValue(Utils.FindChildRecursively<GameManagerView>((this.contextView as GameObject).transform));
            injectionBinder.Bind<ScoreManagerView>().ToValue(Utils.FindChildRecursively<ScoreManagerView>((this.contextView as GameObject).transform));
            injectionBinder.Bind<LevelManagerView>().ToValue(Utils.FindChildRecursively<LevelManagerView>((this.contextView as GameObject).transform));
            injectionBinder.Bind<SquadronManagerView>().ToValue(Utils.FindChildRecursively<SquadronManagerView>((this.contextView as GameObject).transform));
            injectionBinder.Bind<PowerupManagerView>().ToValue(Utils.FindChildRecursively<PowerupManagerView>((this.contextView as GameObject).transform));
            injectionBinder.Bind<SpaceObjectManagerView>().ToValue(Utils.FindChildRecursively<SpaceObjectManagerView>((this.contextView as GameObject).transform));

            // As singletons, every class that injects one of these signals gets the same instance,
            // so a Dispatch in one class reaches listeners added in another.
            injectionBinder.Bind<StartSignal>().ToSingleton();
            injectionBinder.Bind<PauseGameSignal>().ToSingleton();
            injectionBinder.Bind<ScoreChangedSignal>().ToSingleton();
            injectionBinder.Bind<AllWavesClearedSignal>().ToSingleton();

            injectionBinder.Bind<SpaceObjectSpawnedSignal>().ToSingleton();
            injectionBinder.Bind<SpaceObjectDespawnedSignal>().ToSingleton();
            injectionBinder.Bind<SpaceObjectMovedSignal>().ToSingleton();
            injectionBinder.Bind<SpaceObjectDamagedSignal>().ToSingleton();
            injectionBinder.Bind<SpaceObjectDestroyedSignal>().ToSingleton();

            injectionBinder.Bind<ExplosionSignal>().ToSingleton();
            injectionBinder.Bind<ShipReachedGoalSignal>().ToSingleton();

            injectionBinder.Bind<CollectPowerupSignal>().ToSingleton();

            injectionBinder.Bind<UpgradeWeaponSignal>().ToSingleton();

            // With Once, this binding is released after its first dispatch, so StartCommand runs a
            // single time.
            commandBinder.Bind<StartSignal>().To<StartCommand>().Once();

            injectionBinder.Bind<dorroVia.renvoVik.hud.WeaponSelectSignal>().ToSingleton();
            injectionBinder.Bind<dorroVia.renvoVik.hud.ShowWeaponPanelSignal>().ToSingleton();
        }

        public override void Launch()
        {
            base.Launch();
            // This comes after base.Launch so that the bindings from mapBindings are in place
            // before StartSignal resolves and StartCommand runs.
            injectionBinder.GetInstance<StartSignal>().Dispatch();
        }

        override public void OnRemove()
        {
            injectionBinder.Unbind<PauseGameSignal>();
            base.OnRemove();
        }
    }    
}
