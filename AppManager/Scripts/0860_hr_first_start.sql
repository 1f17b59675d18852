-- What timekeeping needs on a new database and no screen makes: the groups of the symbol catalog
-- (LookupNsNhomCong reads the 'NS_NhomCong' list of sys_List; ChamCongService knows L as holiday
-- and O as sick leave, the catalog gives new symbols TT) and the symbols the program writes itself
-- (ChamCongService: X worked day, X2 half day, L holiday, P leave, P2 half-day leave; a timesheet
-- is saved only with symbols of the catalog). A half day counts its SoCong times 0.5.
IF NOT EXISTS (SELECT 1 FROM dbo.sys_List WHERE ListType = N'NS_NhomCong')
    INSERT INTO dbo.sys_List (ListType, ListCode, ListName, SapXep) VALUES
        (N'NS_NhomCong', N'TT', N'Thời gian', 1),
        (N'NS_NhomCong', N'P', N'Phép', 2),
        (N'NS_NhomCong', N'L', N'Lễ', 3),
        (N'NS_NhomCong', N'O', N'Ốm', 4);
GO
IF NOT EXISTS (SELECT 1 FROM dbo.S13T_KyHieuCong)
    INSERT INTO dbo.S13T_KyHieuCong (KyHieu, TenKyHieu, Nhom, SoCong, CongHuongLuong, SoNgayPhep, STT, SuDung) VALUES
        (N'X', N'Đi làm', N'TT', 1, 1, 0, 1, 1),
        (N'X2', N'Đi làm nửa ngày', N'TT', 1, 1, 0, 2, 1),
        (N'P', N'Nghỉ phép', N'P', 0, 1, 1, 3, 1),
        (N'P2', N'Nghỉ phép nửa ngày', N'P', 0, 1, 1, 4, 1),
        (N'L', N'Nghỉ lễ', N'L', 0, 1, 0, 5, 1);
GO
