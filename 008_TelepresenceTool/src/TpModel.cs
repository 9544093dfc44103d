/*
 * Lists the supported models; Unknown is first, so an unset TpModel defaults to it.
 */
namespace TelepresenceTool {
	public enum TpModel {
		Unknown,
		Rpx200,
		Rpx400,
		Rpx200_Delta_768,
		Rpx400_Delta_768,
		Tpx204,
		Tpx306,
		Atx200,
		Atx300,
		Atx400,
		Rpx200_1050,
		Rpx400_1050,
		Tpx204_1080,
		Tpx306_1080,
		Atx200_1080,
		Atx300_1080,
		Atx400_1080,
		Otx100_1080,
		Otx300_1080,
		Tpx100,
		Tpx100_1080
	}
}
