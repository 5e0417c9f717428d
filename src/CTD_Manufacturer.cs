namespace UnpackerV3
{
	/// <summary>
	/// CTD kinds as CtdUnpackerClass names them; each value is URAO's matching CTD_* code.
	/// </summary>
	public enum CTD_Manufacturer
	{
		FSI_EM				= URAO.CTD_FSI_EM,
		SEABIRD_41CP		= URAO.CTD_SEABIRD_41CP,
		SEABIRD_41CPIDO		= URAO.CTD_SEABIRD_41CPIDO,
		SEABIRD_52MP		= URAO.CTD_SEABIRD_52MP,
		RBR_LOGGER			= URAO.CTD_RBRLOGGER,
		SEABIRD_41CPPLUS	= URAO.CTD_SEABIRD_41CPplus
	}
}
