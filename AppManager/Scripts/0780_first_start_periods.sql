-- A new database gets the months of its current year in the period table, as the period lock screen
-- (KhoaSoChungTu, through S10S_KhoaSoChungTu) creates them when it opens: the financial-period and the
-- vehicle depreciation dialogs start from its first row.
IF NOT EXISTS (SELECT 1 FROM dbo.S10T_KhoaSoCT)
BEGIN
    DECLARE @Nam int = YEAR(GETDATE());
    EXEC dbo.S10S_KhoaSoChungTu @Nam = @Nam;
END
GO
