namespace DataLayer.Common
{
    /// <summary>Which kind of subscriber a payment was made for.</summary>
    public enum UserType
    {
        SubscriberUser = 1,
        SubscriberUserOwner = 2,
        Subscriber_Marketing = 3,
        Subscriber_MarketFleet = 4
    }
}
