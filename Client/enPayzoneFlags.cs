// CnCharSelectionMode.iPayzoneFlag (the character's sPC_Style2.iPayzoneFlag): 0 while the character is
// still in the academy (UserContainer.IsTraining), 1 once its first guide is chosen and it leaves it
// (UserContainer.IsTrainingComplete; GameFrame sets it on the guide change reply).
public enum enPayzoneFlags
{
	NEW_MENTOR_ACADEMY_LIMIT_CLEARING_STEP_1 = 1
}
