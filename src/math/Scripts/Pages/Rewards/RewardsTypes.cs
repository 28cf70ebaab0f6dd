/*
 * Names the reward kinds; each member's trailing digit equals its underlying value, with Empty0 at
 * 0.
 */
namespace math.Scripts.Pages.Rewards {
    public enum RewardsTypes {
        Empty0,
        Worm1,
        Bug2,
        Butterfly3,
        Bee4,
        Grasshoper5,
        DragonFly6,
        Ant7,
        Mosquito8
    }
}
