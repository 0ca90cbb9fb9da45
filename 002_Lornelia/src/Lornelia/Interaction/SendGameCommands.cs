using UnityEngine;

namespace Lornelia.Interaction
{
    /// <summary>
    /// Sends each of its commands to each receiver as an OnGameCommand(GameCommandType) message.
    /// Subclasses decide when to Send.
    /// </summary>
    public abstract class SendGameCommands : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] receivers = new GameObject[0];
        [SerializeField]
        private GameCommandType[] commands = new GameCommandType[0];

        protected void Send()
        {
            foreach (GameObject receiver in receivers)
            {
                if (receiver == null)
                {
                    continue;
                }
                foreach (GameCommandType command in commands)
                {
                    receiver.SendMessage("OnGameCommand", command, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
