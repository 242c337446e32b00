/*
 * Holds one win type together with its amount as a small public record.
 */
namespace GameLogic
{
    class GameFeeAsyncRecord
    {
        public GameTypeWin type;
        public long value;

        public GameFeeAsyncRecord(GameTypeWin type, long value)
        {
            this.type = type;
            this.value = value;
        }
    }

}
