/*
 * Exposes read-only customer timing, mood overrides, an added food price and the next food id.
 */
namespace Game.Core
{
    public interface ICustomerPropsProvider
    {
        float CustomerPatienceDelay { get; }

        float CustomerEatingDelay { get; }

        bool ForceCustomerBestMood { get; }

        bool ForceCustomerBestMoodInQueue { get; }

		int AddFoodPrice { get; }

		string NextFoodId { get; }
    }
}
