/*
 * Enums for the dolphin: its mode (default, tutorial, menu), the dance tricks it can perform, and
 * its sound cues. None of them carries logic, and their values follow declaration order from 0.
 */
using UnityEngine;
using CYVATRA.GameLogic;
using CYVATRA.Game.Costumes;
using CYVATRA.Level;
using CYVATRA.Show;
using CYVATRA.Show.Tricks;
using CYVATRA.Score;
using CYVATRA.Multiplayer;
using elbeRo.StateMachine.Conditions;
namespace CYVATRA.Game.Dolphin
{
    public enum DolphinState
    {
        Default,
        Tutorial,
        Menu
    }

    /// <summary>
    /// Members take 0 to 21 in order, from WalkWater to BalanceTrainer, so inserting one renumbers
    /// every member after it.
    /// </summary>
    public enum DanceType : int
    {
        WalkWater,
        Backflip,
        DoubleBackflip,
        ScrewDriver,
        DoubleScrewDriver,
        FrontFlip,
        Balance,
        TheBomb,
        Juggle,
        Heading,
        Rocket,
        JugglePin,
        CatchFish,
        SprayWater,
        HulaHoop,
        CatchHat,
        CatchBanana,
        BurningRing,
        HandStand,
        TrainerJump,
        Fireworks,
        BalanceTrainer
    }

    public enum DolphinAudio
    {
        Laugh,
        EatFish,
        Yawn,
        Choose,
        WalkWater,
        FrontFlip,
        Accelerate,
        Slowdown,
        Idle,
        Swim
    }
}
