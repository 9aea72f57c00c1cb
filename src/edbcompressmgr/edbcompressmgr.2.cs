namespace edbcompressmgr
{
	public delegate void TEDBCompressMethod(TEDBCompressionManager Sender);
	public enum TEDBInflateBlocksMode : byte { ibZType = 0, ibLens = 1, ibStored = 2, ibTable = 3, ibBTree = 4, ibDTree = 5, ibCodes = 6, ibDry = 7, ibBlkDone = 8 };
	public enum TEDBInflateCodesMode : byte { icStart = 0, icLen = 1, icLenExt = 2, icDist = 3, icDistExt = 4, icCopy = 5, icLit = 6, icWash = 7, icZEnd = 8 };
}
