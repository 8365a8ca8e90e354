/*
 * Static flags shared by the patches: whether the mod is active, the role, and whether the role is
 * known.
 */
namespace ValheimNetworkOptimizer.ZendeLix
{
    public class VNOState
    {
        public static bool AmIAServerBeenSet { get; set; } = false;
        public static bool AmIAServer { get; set; } = true;
        public static bool VNOACTIVE { get; set; } = true;
    }
}
