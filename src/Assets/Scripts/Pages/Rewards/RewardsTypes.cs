/*
 * Reward kinds, where each name ends in its implicit enum value, from Empty0 through Mosquito8.
 */
namespace Assets.Scripts.Pages.Rewards
{
    public enum RewardsTypes
    {
        Empty0, Worm1, Bug2,
        Butterfly3, Bee4, Grasshoper5,
        DragonFly6, Ant7, Mosquito8
    }
}
