/// <summary>
/// What a street stall edit changes (sP_FE2CL_PC_STREETSTALL_EDIT_ARTICLE.iEditArticle).
/// </summary>
public enum eStreetStallEditArticle
{
	eNickName = 0,		// 닉넴
	eIntroduction = 1,	// 소개문
	eSaleStop = 2,		// 판매중지
}
