using MTStdDataExchange.Entity;

namespace GarsaVik.Communication
{
    /// <summary>
    /// Creates the link for a scale's communication type; null for a type with no link class.
    /// </summary>
    internal static class CommunicationFactory
    {
        public static ICommunication CreateInstance(CommandTypeEnum commType)
        {
            switch (commType)
            {
                case CommandTypeEnum.Network:
                    return new Communication_Network();
                case CommandTypeEnum.Internet:
                    return new Communication_Internet();
                default:
                    return null;
            }
        }
    }
}
