-- Switches shelf-life management off for every row of one item number.
IF EXISTS (SELECT * FROM sysobjects WHERE name = 'Proc_ClearKFPeriod' AND type = 'P') DROP PROCEDURE Proc_ClearKFPeriod
GO
CREATE PROCEDURE Proc_ClearKFPeriod @itemnumber nvarchar(255)
AS
UPDATE ICInventory SET FKFDate = NULL, FKFPeriod = 0 WHERE FItemID IN (SELECT FItemID FROM t_ICItem WHERE FNumber = @itemnumber);
UPDATE ICStockBillEntry SET FKFDate = NULL, FKFPeriod = 0, FPeriodDate = NULL WHERE FItemID IN (SELECT FItemID FROM t_ICItem WHERE FNumber = @itemnumber);
UPDATE t_ICItem SET FISKFPeriod = 0, FKFPeriod = 0 WHERE FNumber = @itemnumber;
GO
