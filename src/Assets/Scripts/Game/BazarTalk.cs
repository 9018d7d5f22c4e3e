/*
 * Plain record of one bidding action: pass, contra, recontra or a suit, with team and user id.
 */
namespace WelbeLix {
    public class BazarTalk {
        public BazarTalk() {

        }
        public bool pass;
        public bool isContra;
        public bool isRecontra;
        public int team = -1;
        public int suit = -1;
        public int userId = -1;
    }
}
