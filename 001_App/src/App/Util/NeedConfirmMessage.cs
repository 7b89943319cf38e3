/*
 * Holds a confirmation's category, count and message, and formats the count for display.
 */
namespace App.Util
{
    public class NeedConfirmMessage
    {
        public CommonEnum.Category type;
        public int num;
        public string message;

        public NeedConfirmMessage(CommonEnum.Category type = CommonEnum.Category.Empty, int num = 0, string message = "")
        {
            this.type = type;
            this.num = num;
            this.message = message;
        }

        public string numText
        {
            // For num 3 this gives " x 3".
            get { return string.Format(" x {0}", num.ToString()); }
        }

        public string numMessageText
        {
            // The count fills {0} in message: "Use {0}" with num 3 gives "Use 3".
            get { return string.Format(message, num.ToString()); }
        }
    }
}
